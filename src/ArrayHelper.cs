/*
 * Two array extension helpers: one overwrites every element in place, the other makes a shallow
 * element-by-element copy.
 */
#region Sealed, internal and private types

internal static class ArrayHelper
{
    #region

    public static T[] Fill<T>(this T[] source,
                              T value)
    {
        for (int i = 0; i < source.Length; i++)
        {
            source[i] = value;
        }

        // Returns the same array instance, so calls can be chained.
        return source;
    }

    public static T[] Duplicate<T>(this T[] source)
    {
        var clone = new T[source.Length];

        for (int index = 0; index < source.Length; index++)
        {
            clone[index] = source[index];
        }

        return clone;
    }

    #endregion
}

#endregion

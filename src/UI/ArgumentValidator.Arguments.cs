using System;

public static partial class ArgumentValidator
{
    /// <summary>
    /// True when there is exactly one argument for each expected type and each argument is an
    /// instance of its type. A null argument passes only when allowNull is set.
    /// </summary>
    public static bool CheckArguments(bool allowNull, object[] arguments, Type[] expectedTypes)
    {
        if (arguments == null || arguments.Length != expectedTypes.Length)
            return false;

        for (int i = 0; i < arguments.Length; i++)
        {
            if (arguments[i] == null)
            {
                if (!allowNull)
                    return false;
                continue;
            }

            if (!expectedTypes[i].IsInstanceOfType(arguments[i]))
                return false;
        }

        return true;
    }
}

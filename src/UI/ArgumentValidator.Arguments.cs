using System;

/// <summary>
/// Static helpers the windows call by this name. This piece holds the argument check of the object
/// factories (AlertResultStore): the arguments a factory is handed must match the types it
/// expects, one by one.
/// </summary>
public static partial class ArgumentValidator
{
    /// <summary>
    /// True when there are exactly as many arguments as types and each argument is of its type; a
    /// null argument passes only when allowNull is set.
    /// </summary>
    public static bool Validate(bool allowNull, object[] arguments, Type[] types)
    {
        if (arguments == null || types == null || arguments.Length != types.Length)
        {
            return false;
        }
        for (int i = 0; i < arguments.Length; i++)
        {
            if (arguments[i] == null)
            {
                if (!allowNull)
                {
                    return false;
                }
            }
            else if (!types[i].IsInstanceOfType(arguments[i]))
            {
                return false;
            }
        }
        return true;
    }
}

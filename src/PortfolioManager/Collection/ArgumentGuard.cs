using System;

namespace PortfolioManager.Collection
{
    /// <summary>
    /// Argument checks of the collection classes: each throws the matching argument exception
    /// with the given parameter name when its condition fails.
    /// </summary>
    internal static class ArgumentGuard
    {
        public static void NotNull(object value, string paramName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// Null check for a generic value without boxing value types that can never be null.
        /// </summary>
        public static void NotNullGeneric<T>(T value, string paramName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        public static void OutOfRangeIf(bool condition, string paramName, string message)
        {
            if (condition)
            {
                throw new ArgumentOutOfRangeException(paramName, message);
            }
        }

        public static void InvalidIf(bool condition, string paramName, string message)
        {
            if (condition)
            {
                throw new ArgumentException(message, paramName);
            }
        }

        public static void SingleDimensional(Array array, string paramName)
        {
            if (array.Rank != 1)
            {
                throw new ArgumentException("Only single dimensional arrays are supported for the requested action.", paramName);
            }
        }

        /// <summary>
        /// Accepts a value of type T, or null where T can hold null (reference and nullable types).
        /// </summary>
        public static void HasType<T>(object value, string paramName)
        {
            if (value == null)
            {
                if (default(T) != null)
                {
                    throw new ArgumentNullException(paramName);
                }
                return;
            }
            if (!(value is T))
            {
                throw new ArgumentException("The value \"" + value + "\" is not of type \"" + typeof(T) + "\" and cannot be used in this generic collection.", paramName);
            }
        }
    }
}

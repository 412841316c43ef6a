/*
 * Both directions run the same ToList helper, which first checks the target type, then creates an
 * empty list for it and copies every item of the source into it in order. The accepted targets are
 * IList, IEnumerable, IList<T> and IEnumerable<T>; an IList<T> target gets a ResultList<T>, the
 * others a ResultList<object>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Views
{
    /// <summary>
    /// Copies an enumerable into a list that fits the binding's target type
    /// </summary>
    public sealed class ListValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var comparableList_TargetType = ToList(value, targetType);

            return comparableList_TargetType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var comparableList_TargetType = ToList(value, targetType);

            return comparableList_TargetType;
        }

        static object ToList(object value, Type targetType)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException(nameof(targetType),
                                                "The converter requires targetType to be non null");
            }

            Type interfaceAssignableFromAppType = typeof(IList);
            Type interfaceAssignableToAppType = typeof(IEnumerable);
            Type genericInterfaceAssignableFromAppType = typeof(IList<>);
            Type genericInterfaceAssignableToAppType = typeof(IEnumerable<>);

            // True means the target type is rejected. Example: typeof(IEnumerable) makes the first
            // half true, but it equals the non-generic enumerable interface, so the second half is
            // false and it passes; typeof(ICollection) is an interface that matches none of the
            // four allowed types, so both halves are true and it throws.
            bool targetTypeIsNotInterfaceAssignableToAndIsAssignableFrom =
                (!interfaceAssignableFromAppType.IsAssignableFrom(targetType)
                 || interfaceAssignableToAppType.IsAssignableFrom(targetType))
                && (!targetType.IsInterface
                    | (!ReflectionExtensions.IsSameGenericDefinition(targetType, genericInterfaceAssignableFromAppType)
                       && !ReflectionExtensions.IsSameGenericDefinition(targetType, genericInterfaceAssignableToAppType)
                       && targetType != interfaceAssignableFromAppType
                       && targetType != interfaceAssignableToAppType));

            if (targetTypeIsNotInterfaceAssignableToAndIsAssignableFrom)
            {
                throw new ArgumentException("The converter is expected to be passed  targetType that is interface, and is FC69B703648AA559D1549BCC23662E1E6D83FB28 or FC69B703648AA559D1549BCC23662E1E6D83FB28",
                                            nameof(targetType));
            }

            IList comparableList_TargetType;

            if (targetType.IsInterface)
            {
                if (ReflectionExtensions.IsSameGenericDefinition(targetType, genericInterfaceAssignableFromAppType))
                {
                    // For an IList<string> target the generic argument string is carried over,
                    // giving a ResultList<string>; the cast requires ResultList<> to implement
                    // non-generic IList, since items are added through it.
                    Type type = typeof(ResultList<>).MakeGenericType(targetType.GenericTypeArguments);
                    comparableList_TargetType = (IList)Activator.CreateInstance(type);
                }
                else
                {
                    // IList, IEnumerable and IEnumerable<T> targets all get an object list, so the
                    // element type is not checked.
                    comparableList_TargetType = (IList)Activator.CreateInstance(typeof(ResultList<object>));
                }
            }
            else
            {
                comparableList_TargetType = (IList)Activator.CreateInstance(targetType);
            }

            // A null source yields the new empty list rather than null, so the binding target
            // still receives a list.
            if (value == null)
            {
                return comparableList_TargetType;
            }

            // A non-null value that is not enumerable fails this cast with an
            // InvalidCastException; items are added one by one in enumeration order.
            foreach (var value_tradeVm in (IEnumerable)value)
            {
                comparableList_TargetType.Add(value_tradeVm);
            }

            return comparableList_TargetType;
        }
    }
}

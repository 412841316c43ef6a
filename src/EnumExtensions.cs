/*
 * Returns the text of an enum value's Description attribute, or the value's ToString name when its
 * field has no such attribute.
 */
using System;
using System.ComponentModel;

internal static class EnumExtensions
{
    public static string GetDescription(this Enum value)
    {
        DescriptionAttribute attribute = Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute;
        if (attribute != null)
            return attribute.Description;
        return value.ToString();
    }
}

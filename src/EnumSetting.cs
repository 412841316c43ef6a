/*
 * An enum-typed setting item whose value can also be read and written as text; EnumType reports
 * the enum type it holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

public sealed class EnumSetting<TObjectViewModel, TEnum> : SettingItem<TObjectViewModel, TEnum>, IEnumSetting, ISettingItem, IEditableObject
    where TEnum : struct
{
    public EnumSetting(string title, string description, string settingsPropertyName, Func<TObjectViewModel, TEnum> toValue, Action<TObjectViewModel, TEnum> toTarget, TEnum settingPropertyValue, Func<TEnum, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }

    public string SettingPropertyValueAsString
    {
        get => SettingPropertyValue.ToString();
        set
        {
            // Enum.TryParse here is case-sensitive and accepts numeric text, even a number with no
            // named member; any other text, such as a name in the wrong case, throws
            // InvalidCastException and leaves the value unchanged.
            if (Enum.TryParse<TEnum>(value, out var result))
            {
                SettingPropertyValue = result;
                return;
            }

            throw new InvalidCastException($"Cannot get to value [{value}] from type [{typeof(TEnum)}].");
        }
    }

    public Type EnumType => typeof(TEnum);
}

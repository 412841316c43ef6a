using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A text setting of a T settings object that starts from the default value given.
/// </summary>
public sealed class StringSettingWithDefault<T> : SettingItem<T, string>, IStringSetting, ISettingItem, IEditableObject
{
    public StringSettingWithDefault(string title, string description, string settingsPropertyName, Func<T, string> toValue, Action<T, string> toTarget, string settingPropertyValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

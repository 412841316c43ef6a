using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A yes/no setting of a T settings object.
/// </summary>
public sealed class BoolSetting<T> : SettingItem<T, bool>, IBooleanSetting, ISettingItem, IEditableObject
{
    public BoolSetting(string title, string description, string settingsPropertyName, Func<T, bool> toValue, Action<T, bool> toTarget, bool settingPropertyValue, Func<bool, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

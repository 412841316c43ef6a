using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A whole-number setting of a T settings object.
/// </summary>
public sealed class IntegerSetting<T> : SettingItem<T, int>, IIntSetting, ISettingItem, IEditableObject
{
    public IntegerSetting(string title, string description, string settingsPropertyName, Func<T, int> toValue, Action<T, int> toTarget, int settingPropertyValue, Func<int, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

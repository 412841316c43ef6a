using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A double-precision number setting of a T settings object.
/// </summary>
public sealed class DoubleSetting<T> : SettingItem<T, double>, IDoubleSetting, ISettingItem, IEditableObject
{
    public DoubleSetting(string title, string description, string settingsPropertyName, Func<T, double> toValue, Action<T, double> toTarget, double settingPropertyValue, Func<double, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

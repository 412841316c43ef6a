using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A single-precision number setting of a T settings object.
/// </summary>
public sealed class FloatSetting2<T> : SettingItem<T, float>, IFloatSetting, ISettingItem, IEditableObject
{
    public FloatSetting2(string title, string description, string settingsPropertyName, Func<T, float> toValue, Action<T, float> toTarget, float settingPropertyValue, Func<float, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A text setting of a T settings object, shown with the text template.
/// </summary>
public sealed class TextSetting<T> : SettingItem<T, string>, IStringSetting2, ISettingItem, IEditableObject
{
    public TextSetting(string title, string description, string settingsPropertyName, Func<T, string> toValue, Action<T, string> toTarget, string settingPropertyValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

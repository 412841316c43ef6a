using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A date and time setting of a T settings object.
/// </summary>
public sealed class DateTimeSetting<T> : SettingItem<T, DateTime>, IDateTimeSetting, ISettingItem, IEditableObject
{
    public DateTimeSetting(string title, string description, string settingsPropertyName, Func<T, DateTime> toValue, Action<T, DateTime> toTarget, DateTime settingPropertyValue, Func<DateTime, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, validate)
    {
    }
}

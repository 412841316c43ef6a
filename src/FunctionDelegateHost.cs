/*
 * String setting item whose validator first rejects values over 256 characters with a fixed
 * message, and only passes shorter values on to the supplied validator. The wrapping happens once,
 * in the constructor call, before the base class receives the validator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

public sealed class FunctionDelegateHost<T> : SettingItem<T, string>, IStringPreference, ISettingItem, IEditableObject
{
    public FunctionDelegateHost(string title, string description, string settingsPropertyName, Func<T, string> toValue, Action<T, string> toTarget, string settingPropertyValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validate)
        : base(title, description, settingsPropertyName, toValue, toTarget, settingPropertyValue, LimitValueLength(validate))
    {
    }

    /// <summary>
    /// Wraps a handler so that values longer than 256 characters are rejected
    /// </summary>
    /// <param name="handler"></param>
    /// <returns></returns>
    private static Func<string, IReadOnlyDictionary<string, object>, OptionalString> LimitValueLength(Func<string, IReadOnlyDictionary<string, object>, OptionalString> handler)
    {
        return (value, context) =>
        {
            // A 257-character value fails here without calling the handler, and exactly 256 passes
            // on. A null value throws NullReferenceException.
            if (value.Length > 256)
            {
                return new OptionalString(ResourceStrings.Lookup(-467471031));
            }

            return handler(value, context);
        };
    }
}

/*
 * Turns enum values into SelectOption entries. Their display text and description come from a
 * DisplayAttribute on the enum field, or else from the value's name. GetDisplay resolves one value
 * and GetDisplays resolves every literal field of an enum type. Both fill the shared per-value
 * dictionary, so a list built by GetDisplays also serves later GetDisplay calls. Every read and
 * write of the two static dictionaries happens under one lock, and each result is built on first
 * request and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

/// <summary> Caches the display texts of enum values. </summary>
internal sealed class EnumDisplayCache
{
    private static readonly Dictionary<object, SelectOption> _displayByValue = new Dictionary<object, SelectOption>();
    private static readonly Dictionary<Type, List<SelectOption>> _displaysByType = new Dictionary<Type, List<SelectOption>>();
    private static readonly object _syncRoot = new object();

    public static SelectOption GetDisplay(Enum value)
    {
        SelectOption option;
        Type enumType = value.GetType();
        lock (_syncRoot)
        {
            if (!_displayByValue.TryGetValue(value, out option))
            {
                string name = value.ToString();
                var attributes = (DisplayAttribute[])enumType.GetField(name).GetCustomAttributes(typeof(DisplayAttribute), false);
                option = new SelectOption
                {
                    Display = CollectionHelpers.HasElements(attributes) ? attributes.First().Name : name,
                    Description = CollectionHelpers.HasElements(attributes) ? attributes.First().Description : name,
                    Value = value
                };
                _displayByValue.Add(value, option);
            }
        }
        return option;
    }

    public static IReadOnlyList<SelectOption> GetDisplays(Type enumType)
    {
        List<SelectOption> options;
        lock (_syncRoot)
        {
            if (!_displaysByType.TryGetValue(enumType, out options))
            {
                options = new List<SelectOption>();
                // IsLiteral keeps only the constant members, skipping the instance field that
                // holds an enum's underlying value.
                foreach (FieldInfo field in enumType.GetFields().Where(f => f.IsLiteral))
                {
                    var attributes = (DisplayAttribute[])field.GetCustomAttributes(typeof(DisplayAttribute), false);
                    object value = field.GetValue(enumType);
                    var option = new SelectOption
                    {
                        Display = attributes.Length != 0 ? attributes.First().Name : value.ToString(),
                        Description = attributes.Length != 0 ? attributes.First().Description : value.ToString(),
                        Value = value
                    };
                    options.Add(option);
                    // Indexer assignment rather than Add, since GetDisplay may already have cached
                    // this value.
                    _displayByValue[value] = option;
                }
                _displaysByType.Add(enumType, options);
            }
        }
        return options;
    }
}

/*
 * Binds a setting to a fixed list of choices and converts between the chosen item and its text
 * through a caller-supplied printer. The display member name is taken once from a member
 * expression at construction. Items is the same sequence passed in, so it is enumerated again on
 * every text lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

public sealed class ComboSelector<T0, T1> : SettingItem<T0, T1>, ITextSetting, ISettingItem, IEditableObject
{
    private readonly Func<T1, string> PrettyPrintObject;
    private readonly IEnumerable<T1> _Items;
    private readonly string _DisplayMember;

    public ComboSelector(string name, string description, string settingCategory, Func<T0, T1> value, Action<T0, T1> setDefaultFunc, IEnumerable<T1> items, T1 defaultValue, System.Linq.Expressions.Expression<Func<T1, object>> expression, Func<T1, string> prettyPrintObject, Func<T1, IReadOnlyDictionary<string, object>, OptionalString> dataErrorInfoObject) :
               base(name, description, settingCategory, value, setDefaultFunc, defaultValue, dataErrorInfoObject)
    {
        this._Items = items;
        this._DisplayMember = ReflectionExtensions.GetMemberName<T1>(expression);
        this.PrettyPrintObject = prettyPrintObject;
    }

    public IEnumerable<T1> Items
    {
        get
        {
            var _Items = this._Items;

            return _Items;
        }
    }

    public string DisplayMember
    {
        get
        {
            var _DisplayMember = this._DisplayMember;

            return _DisplayMember;
        }
    }

    public string SettingPropertyValueAsString
    {
        get
        {
            // A null value reads as the empty string without calling the printer.
            if (this.SettingPropertyValue != null)
            {
                var PrettyPrintObject = this.PrettyPrintObject;
                var Value = PrettyPrintObject(this.SettingPropertyValue);
                return Value;
            }

            return String.Empty;
        }

        set
        {
            // Null or empty text resets the value to default(T1), for example null for reference
            // types, before any lookup is tried.
            if (String.IsNullOrEmpty(value))
            {
                this.SettingPropertyValue = default(T1);
                return;
            }

            // Matching uses exact ordinal equality on the printed text, so if two items print the
            // same, the earlier one wins. If nothing matches, an InvalidCastException is thrown
            // naming the text and T1.
            foreach (var Item in this.Items)
            {
                var PrettyPrintObject = this.PrettyPrintObject;
                var Item_ToString = PrettyPrintObject(Item);

                if (Item_ToString == value)
                {
                    this.SettingPropertyValue = Item;
                    return;
                }
            }

            throw new InvalidCastException(String.Format(ResourceStrings.Lookup(-467470976), value, typeof(T1)));
        }
    }
}

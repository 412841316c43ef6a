/*
 * Keeps a registry of typed setting items for objects of type T, each built from a getter, a
 * setter, a default value and a validator. Every item is registered under its identifier in a
 * dictionary for lookup and also appended to an observable collection that fixes the iteration
 * order. The AddSetting overloads choose a concrete setting class from the property's type, and
 * the overloads without a validator pass one that always returns an empty OptionalString. The
 * typed Get methods cast the stored entry back to a concrete class, so each must match the
 * overload that registered it. RestoreSettings, ReadSettings and the edit methods pass each call
 * on to every item in registration order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using PortfolioManager.ObjectSetting;

/// <summary>
/// Implements IObjectSettings and IEditableObject by forwarding to the registered items, and adds
/// no state of its own beyond the two containers.
/// </summary>
public sealed class SettingsRegistry<T> : IObjectSettings, IEditableObject
{
	/// <summary>
	/// Maps identifier to item for the Get methods; keys must be unique, since Dictionary.Add
	/// throws ArgumentException on a repeated identifier.
	/// </summary>
	private readonly Dictionary<string, ISettingItem> _settingsDictionary;
	/// <summary>
	/// Holds the same item instances as the dictionary in the order they were added, and every bulk
	/// operation in the class walks this collection rather than the dictionary.
	/// </summary>
	private readonly ObservableRangeCollection<ISettingItem> _settingCollection;

	/// <summary>
	/// Both containers start empty, so items become reachable only through the Add methods.
	/// </summary>
	public SettingsRegistry()
	{
		_settingCollection = new ObservableRangeCollection<ISettingItem>();

		_settingsDictionary = new Dictionary<string, ISettingItem>();
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, int> getPropertyValue, Action<T, int> setPropertyValue, int defaultValue)
	{
		// The fallback validator ignores both the value and the dictionary of other values and
		// returns an empty OptionalString; each parameterless-validator overload below builds the
		// same kind of lambda for its own type.
		var validator = new Func<int, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, int> getPropertyValue, Action<T, int> setPropertyValue, int defaultValue, Func<int, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new IntegerSetting<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		// The dictionary is filled first, so a duplicate identifier throws before the collection
		// is touched, and the two containers stay in step.
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue)
	{
		var validator = new Func<string, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		// Plain string properties become FunctionDelegateHost items, which is the only class
		// GetStringSettingValue can read back.
		var setting = new FunctionDelegateHost<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, bool> getPropertyValue, Action<T, bool> setPropertyValue, bool defaultValue)
	{
		var validator = new Func<bool, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, bool> getPropertyValue, Action<T, bool> setPropertyValue, bool defaultValue, Func<bool, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new BoolSetting<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, double> getPropertyValue, Action<T, double> setPropertyValue, double defaultValue)
	{
		var validator = new Func<double, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, double> getPropertyValue, Action<T, double> setPropertyValue, double defaultValue, Func<double, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new DoubleSetting<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, float> getPropertyValue, Action<T, float> setPropertyValue, float defaultValue)
	{
		var validator = new Func<float, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, float> getPropertyValue, Action<T, float> setPropertyValue, float defaultValue, Func<float, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new FloatSetting2<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, DateTime> getPropertyValue, Action<T, DateTime> setPropertyValue, DateTime defaultValue)
	{
		var validator = new Func<DateTime, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddSetting(string displayGroup, string displayTitle, string identifier, Func<T, DateTime> getPropertyValue, Action<T, DateTime> setPropertyValue, DateTime defaultValue, Func<DateTime, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new DateTimeSetting<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	/// <summary>
	/// The struct constraint admits any value type; the value is handed unchanged to EnumSetting.
	/// </summary>
	public void AddEnumSetting<EnumPropertyT>(string displayGroup, string displayTitle, string identifier, Func<T, EnumPropertyT> getPropertyValue, Action<T, EnumPropertyT> setPropertyValue, EnumPropertyT defaultValue)
		where EnumPropertyT : struct
	{
		var validator = new Func<EnumPropertyT, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddEnumSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddEnumSetting<EnumPropertyT>(string displayGroup, string displayTitle, string identifier, Func<T, EnumPropertyT> getPropertyValue, Action<T, EnumPropertyT> setPropertyValue, EnumPropertyT defaultValue, Func<EnumPropertyT, IReadOnlyDictionary<string, object>, OptionalString> validator)
	where EnumPropertyT : struct
	{
		// The caller's validator is wrapped in a lambda that forwards both arguments, so the item
		// holds the wrapper rather than the original delegate.
		var setting = new EnumSetting<T, EnumPropertyT>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, (value, all) => validator(value, all));
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	/// <summary>
	/// Also takes a string property but produces a TextSetting, so a string registered here cannot
	/// be read with GetStringSettingValue unless TextSetting is a FunctionDelegateHost&lt;T&gt;.
	/// </summary>
	public void AddTextSetting(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue)
	{
		var validator = new Func<string, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddTextSetting(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddTextSetting(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new TextSetting<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	/// <summary>
	/// Another string overload, producing StringSettingWithDefault; the same cast rule as
	/// AddTextSetting applies when reading it back.
	/// </summary>
	public void AddStringSettingWithDefault(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue)
	{
		var validator = new Func<string, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddStringSettingWithDefault(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
	}

	public void AddStringSettingWithDefault(string displayGroup, string displayTitle, string identifier, Func<T, string> getPropertyValue, Action<T, string> setPropertyValue, string defaultValue, Func<string, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		var setting = new StringSettingWithDefault<T>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, defaultValue, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	/// <summary>
	/// The selectable values come from selectItemCollection; the key expression and the
	/// display-title function are passed on so the item can identify and label each choice.
	/// </summary>
	public void AddSelectItemSetting<PropertyT>(string displayGroup, string displayTitle, string identifier, Func<T, PropertyT> getPropertyValue, Action<T, PropertyT> setPropertyValue, IEnumerable<PropertyT> selectItemCollection, PropertyT defaultValue, Expression<Func<PropertyT, object>> getItemKeyFunction, Func<PropertyT, string> getItemDisplayTitleFunction)
	{
		var validator = new Func<PropertyT, IReadOnlyDictionary<string, object>, OptionalString>((_, __) => OptionalString.CreateEmpty());
		AddSelectItemSetting<PropertyT>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, selectItemCollection, defaultValue, getItemKeyFunction, getItemDisplayTitleFunction, validator);
	}

	public void AddSelectItemSetting<PropertyT>(string displayGroup, string displayTitle, string identifier, Func<T, PropertyT> getPropertyValue, Action<T, PropertyT> setPropertyValue, IEnumerable<PropertyT> selectItemCollection, PropertyT defaultValue, Expression<Func<PropertyT, object>> getItemKeyFunction, Func<PropertyT, string> getItemDisplayTitleFunction, Func<PropertyT, IReadOnlyDictionary<string, object>, OptionalString> validator)
	{
		// PropertyT here must be the same type later given to GetSelectItemSettingValue, because
		// the stored item is a ComboSelector<T, PropertyT>.
		var setting = new ComboSelector<T, PropertyT>(displayGroup, displayTitle, identifier, getPropertyValue, setPropertyValue, selectItemCollection, defaultValue, getItemKeyFunction, getItemDisplayTitleFunction, validator);
		_settingsDictionary.Add(identifier, setting);
		_settingCollection.Add(setting);
	}

	/// <summary>
	/// An unknown identifier throws KeyNotFoundException from the indexer, and an entry that is not
	/// a FunctionDelegateHost&lt;T&gt; throws InvalidCastException from the cast. For example, an
	/// int registered as "size" makes GetStringSettingValue("size") fail at the cast.
	/// </summary>
	public string GetStringSettingValue(string identifier)
	{
		return ((FunctionDelegateHost<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	/// <summary>
	/// Works only for entries registered through the double overloads; a float registered under the
	/// same identifier would fail the cast, since FloatSetting2&lt;T&gt; is a separate class.
	/// </summary>
	public double GetDoubleSettingValue(string identifier)
	{
		return ((DoubleSetting<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	public float GetFloatSettingValue(string identifier)
	{
		return ((FloatSetting2<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	/// <summary>
	/// Returns the value held by the IntegerSetting; an unknown identifier or another item type
	/// throws just as in the string case.
	/// </summary>
	public int GetIntegerSettingValue(string identifier)
	{
		return ((IntegerSetting<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	public bool GetBoolSettingValue(string identifier)
	{
		return ((BoolSetting<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	public DateTime GetDateTimeSettingValue(string identifier)
	{
		return ((DateTimeSetting<T>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	/// <summary>
	/// TEnum must match the type argument used in AddEnumSetting exactly, since EnumSetting&lt;T,
	/// TEnum&gt; with a different TEnum is a different closed type and the cast fails.
	/// </summary>
	public TEnum GetEnumSettingValue<TEnum>(string identifier)
		where TEnum : struct
	{
		return ((EnumSetting<T, TEnum>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	/// <summary>
	/// Reads a ComboSelector item; PropertyT has to equal the type it was registered with, or the
	/// cast throws.
	/// </summary>
	public PropertyT GetSelectItemSettingValue<PropertyT>(string identifier)
	{
		return ((ComboSelector<T, PropertyT>)_settingsDictionary[identifier]).SettingPropertyValue;
	}

	/// <summary>
	/// Calls ApplyValue on each item with the same target; target is typed object, so nothing here
	/// checks that it is a T before the items receive it.
	/// </summary>
	public void RestoreSettings(object target)
	{
		foreach(var setting in this.Settings)
		{
			// An exception from one item stops the loop, leaving the items after it untouched.
			setting.ApplyValue(target);
		}
	}

	/// <summary>
	/// Calls ValidateValue on every item against the target in collection order; like
	/// RestoreSettings, it stops at the first item that throws.
	/// </summary>
	public void ReadSettings(object target)
	{
		foreach (var setting in this.Settings)
		{
			setting.ValidateValue(target);
		}
	}

	/// <summary>
	/// Exposes the live dictionary itself; entries added or removed through it are not mirrored in
	/// Settings, so the bulk methods would not see them.
	/// </summary>
	public Dictionary<string, ISettingItem> SettingsDictionary => _settingsDictionary;

	/// <summary>
	/// Exposes the live ordered collection that drives RestoreSettings, ReadSettings and the edit
	/// methods.
	/// </summary>
	public ObservableRangeCollection<ISettingItem> Settings => _settingCollection;

	#region IEditableObject Members

	/// <summary>
	/// Starts an edit on every item so that a later CancelEdit or EndEdit has a state to roll back
	/// or commit.
	/// </summary>
	public void BeginEdit()
	{
		foreach(var setting in this.Settings)
		{
			setting.BeginEdit();
		}
	}

	/// <summary>
	/// Asks every item to discard its pending edit, in the same order BeginEdit visited them.
	/// </summary>
	public void CancelEdit()
	{
		foreach (var setting in this.Settings)
		{
			setting.CancelEdit();
		}
	}

	/// <summary>
	/// Asks every item to commit its pending edit; an exception from one item leaves the items
	/// after it uncommitted.
	/// </summary>
	public void EndEdit()
	{
		foreach (var setting in this.Settings)
		{
			setting.EndEdit();
		}
	}

	#endregion //IEditableObject Members
}

/*
 * Holds one editable setting value together with its title and description. It converts between a
 * source object and the typed value through delegates supplied by subclasses. ValidateValue reads
 * the value from a source with the to-value delegate, and ApplyValue writes the current value back
 * with the to-target delegate. ValidateSettings runs the validator against the value and a
 * dictionary of setting names to values. BeginEdit pushes snapshots that EndEdit discards or
 * CancelEdit restores, so each BeginEdit needs exactly one matching call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PortfolioManager.Util.Binding;

public abstract class SettingItem<TSource, TSettingPropertyType> : SimpleBindableObject, ISettingItem, IEditableObject
{
    private readonly Func<TSettingPropertyType, IReadOnlyDictionary<string, object>, OptionalString> _validate;
    private readonly Func<TSource, TSettingPropertyType> _toValue;
    private readonly Action<TSource, TSettingPropertyType> _toTarget;
    private readonly string _title;
    private readonly string _description;
    private readonly string _settingsPropertyName;
    private TSettingPropertyType _settingPropertyValue;
    /// <summary>
    /// Calling EndEdit or CancelEdit without an outstanding BeginEdit pops an empty stack, which
    /// throws InvalidOperationException.
    /// </summary>
    private Stack<TSettingPropertyType> _editStack = new Stack<TSettingPropertyType>();

    protected SettingItem(
        string title, 
        string description,
        string settingsPropertyName,
        Func<TSource, TSettingPropertyType> toValue,
        Action<TSource, TSettingPropertyType> toTarget,
        TSettingPropertyType settingPropertyValue,
        Func<TSettingPropertyType, IReadOnlyDictionary<string, object>, OptionalString> validate)
    {
        _title = title;
        _description = description;
        _settingsPropertyName = settingsPropertyName;
        _toValue = toValue;
        _toTarget = toTarget;
        _settingPropertyValue = settingPropertyValue;
        _validate = validate;
    }

    public string Title
    {
        get { return _title; }
    }

    public string Description
    {
        get { return _description; }
    }

    public string SettingPropertyName
    {
        get { return _settingsPropertyName; }
    }

    public TSettingPropertyType SettingPropertyValue
    {
        get { return _settingPropertyValue; }
        set { SetProperty(ref _settingPropertyValue, value, () => SettingPropertyValue); }
    }

    public object SettingPropertyValueAsObject
    {
        get { return _settingPropertyValue; }
    }

    public OptionalString ValidateSettings(IReadOnlyDictionary<string, object> settingPropertyNameToValueDictionary)
    {
        OptionalString result;
        try
        {
            result = _validate(SettingPropertyValue, settingPropertyNameToValueDictionary);
        }
        catch (Exception exception)
        {
            // A throwing validator is reported as a failure message rather than propagating to the
            // caller.
            result = new OptionalString(exception.Message);
        }
        return result;
    }
    
    public void ApplyValue(object settingsPropertyValue)
    {
        // The argument must be a TSource, otherwise the cast throws InvalidCastException.
        _toTarget((TSource)settingsPropertyValue, SettingPropertyValue);
    }

    public void ValidateValue(object sourceValue)
    {
        // The value goes through the property setter rather than the field, so it passes through
        // SetProperty.
        SettingPropertyValue = _toValue((TSource)sourceValue);
    }

    public void BeginEdit()
    {
        _editStack.Push(SettingPropertyValue);
    }

    public void EndEdit()
    {
        // The snapshot is dropped and the edited value stays.
        var _ = _editStack.Pop();
    }

    public void CancelEdit()
    {
        // Restores the value captured by the matching BeginEdit. For example, with a value of 5,
        // calling BeginEdit, setting 8, then CancelEdit gives 5 again.
        SettingPropertyValue = _editStack.Pop();
    }
}

using System;
using System.ComponentModel;

/// <summary>
/// Pairs a new value with the property-change arguments it belongs to.
/// </summary>
public sealed class ValueChangedArgs : EventArgs
{
    private readonly object value;
    private readonly PropertyChangedEventArgs propertyChangedEventArgs;

    public ValueChangedArgs(object value, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        this.value = value;
        this.propertyChangedEventArgs = propertyChangedEventArgs;
    }

    public object Value => value;

    public PropertyChangedEventArgs GetPropertyChangedArgs() => propertyChangedEventArgs;
}

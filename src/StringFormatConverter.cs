using System;
using System.Windows;
using System.Windows.Data;

/// <summary>
/// Base for one-way display converters; subclasses supply the composite format pattern applied to
/// the bound value.
/// </summary>
public abstract class StringFormatConverter : IValueConverter
{
    private readonly string _format;

    protected StringFormatConverter(string format)
    {
        _format = format;
    }

    public string GetFormatPattern()
    {
        return _format;
    }

    /// <summary>
    /// A null value is passed through unformatted so an empty binding shows nothing rather than the
    /// bare pattern text.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value != null)
        {
            return string.Format(GetFormatPattern(), value);
        }
        return value;
    }

    /// <summary>
    /// Conversion back is not supported; any two-way binding using this converter will throw when
    /// the target changes.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new Exception(ResourceStrings.Lookup(-467570185));
    }
}

/// <summary>
/// Describes a bindable target by type, name and the labeled choices offered for it; subclasses
/// decide how a chosen value is applied.
/// </summary>
public abstract class BindingDescriptor
{
    private readonly Type _targetType;
    private readonly string _name;
    private readonly ILabeledValue[] _items;

    protected BindingDescriptor(Type targetType, string name, ILabeledValue[] items)
    {
        _targetType = targetType;
        _name = name;
        _items = items;
    }

    public Type TargetType
    {
        get { return _targetType; }
    }

    public string Name
    {
        get { return _name; }
    }

    public ILabeledValue[] Items
    {
        get { return _items; }
    }

    public abstract void Apply(object value);
}

/*
 * Binding converter that hands forward conversion to whatever ResourceProvider resolves for a
 * fixed key, passing the converter itself plus all four arguments; ConvertBack always throws, so
 * it fits only one-way bindings.
 */
using AutoMapper;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

public sealed class ValueConverterStub : System.Windows.Data.IValueConverter
{
    public object Convert(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
    {
        return ResourceProvider.GetInstance().Invoke(ResourceProvider.GetContext(), "da6Ikea_65", new object[]
        {
            this,
            value,
            targetType,
            parameter,
            culture
        });
    }

    public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
    {
        throw new Exception(ResourceStrings.Lookup(-467570185));
    }
}

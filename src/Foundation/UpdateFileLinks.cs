using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Binding converter that shows the market type of a market identifier; each subclass says which
/// identifiers it knows and how to read their market type. Anything else is left unconverted.
/// </summary>
public abstract class UpdateFileLinks : IValueConverter
{
    protected abstract bool HasMarketType(object marketIdentifier);

    protected abstract PortfolioManager.Core.MarketType GetMarketType(object marketIdentifier);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return HasMarketType(value) ? GetMarketType(value) : Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

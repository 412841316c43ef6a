/*
 * Links a source currency to a target currency through a decimal rate, with a read-only flag that
 * says whether conversion is needed.
 */
using PortfolioManager.DatabaseModel;

public interface ICurrencyConversionRate
{
    CurrencyObject SourceCurrencyObject { get; set; }
    decimal ConversionRate { get; set; }
    CurrencyObject TargetCurrencyObject { get; set; }
    bool IsConversionNeeded { get; }
}

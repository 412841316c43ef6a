using System.Collections.Generic;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Writes a trade's currency conversion into formula input rows, under the names the trade
/// expense formulas read (ConversionRate, fromCurrency, toCurrency; see ComputedSellTradeExpense).
/// </summary>
public static class CurrencyRateWriter
{
    public static void WriteRate(ICurrencyConversion rate, IEnumerable<IDictionary<string, object>> rows)
    {
        foreach (IDictionary<string, object> row in rows)
        {
            row["ConversionRate"] = rate.ConversionRate;
            row["fromCurrency"] = rate.BaseCurrency.Code;
            row["toCurrency"] = rate.QuoteCurrency.Code;
        }
    }

    /// <summary>
    /// A stored rate may lack a currency; its code is then written as empty.
    /// </summary>
    public static void WriteRate(ICurrencyConversionRate rate, IEnumerable<IDictionary<string, object>> rows)
    {
        foreach (IDictionary<string, object> row in rows)
        {
            row["ConversionRate"] = rate.ConversionRate;
            row["fromCurrency"] = rate.SourceCurrencyObject?.Code ?? string.Empty;
            row["toCurrency"] = rate.TargetCurrencyObject?.Code ?? string.Empty;
        }
    }
}

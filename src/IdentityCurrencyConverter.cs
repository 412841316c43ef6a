using System;
using PortfolioManager.BusinessModel;

/// <summary>
/// Currency converter that keeps amounts unchanged.
/// </summary>
public sealed class IdentityCurrencyConverter : ICurrencyConverter
{
    /// <summary>
    /// Converts the money into the given currency.
    /// </summary>
    /// <param name="money">The money.</param>
    /// <param name="currency">The target currency.</param>
    /// <param name="date">The conversion date.</param>
    /// <returns>The converted money.</returns>
    public Money Convert(Money money, Currency currency, DateTime date)
    {
        // For the same currency code, the very same Money instance is returned.
        if (money.Currency.Code == currency.Code)
        {
            return money;
        }
        // Only the currency changes and the amount is kept, so 100 USD to EUR gives 100 EUR. The
        // date plays no part.
        return new Money(currency, money.Value);
    }

    /// <summary>
    /// Converts the value between currencies.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="fromCurrency">The source currency.</param>
    /// <param name="toCurrency">The target currency.</param>
    /// <param name="date">The conversion date.</param>
    /// <returns>The converted value.</returns>
    public decimal Convert(decimal value, Currency fromCurrency, Currency toCurrency, DateTime date)
    {
        // The value is returned unchanged, whatever the currencies or date.
        return value;
    }

    /// <summary>
    /// Tries to get the exchange rate.
    /// </summary>
    /// <param name="fromCurrency">The source currency.</param>
    /// <param name="toCurrency">The target currency.</param>
    /// <param name="exchangeRate">The exchange rate, if found.</param>
    /// <returns><c>true</c> if a rate was found.</returns>
    public bool TryGetExchangeRate(Currency fromCurrency, Currency toCurrency, out CurrencyConversionMap exchangeRate)
    {
        // A rate is never found, so callers always take their false path and must not read the
        // null rate.
        exchangeRate = null;
        return false;
    }
}

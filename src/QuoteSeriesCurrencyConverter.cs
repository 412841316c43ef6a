/*
 * Converts money between currencies using the close of a currency-pair quote series on, or nearest
 * to, a given date. Convert(Money) skips same-code currencies and NaN amounts, then hands the
 * number to Convert(decimal). That method resolves a conversion map through TryGetExchangeRate,
 * loads the pair's quote series and applies the map to the close. Map lookups, misses included,
 * are cached for the converter's lifetime. When any step fails, the amount comes back unchanged.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DatabaseModel;
using PortfolioManager.TimeSeries;

public sealed class QuoteSeriesCurrencyConverter : ICurrencyConverter
{
    private readonly IBusinessModelState businessModelState;
    private readonly TickerQuotesType quotesType;
    /// <summary>
    /// Keyed by source and target currency code. A null value records a pair with no map, so that
    /// pair is not looked up in the database again.
    /// </summary>
    private readonly Dictionary<TickerKey3, CurrencyConversionMap> exchangeRates;

    public QuoteSeriesCurrencyConverter(NonConvertingBusinessModelState state, TickerQuotesType type)
    {
        businessModelState = state;
        quotesType = type;

        exchangeRates = new Dictionary<TickerKey3, CurrencyConversionMap>();
    }

    public Money Convert(Money money, Currency targetCurrency, System.DateTime date)
    {
        // Currencies are matched by code, not by instance.
        if (money.Currency.Code == targetCurrency.Code)
        {
            return money;
        }

        if (!money.IsNaN)
        {
            decimal? value = money.Value;
            decimal converted = Convert(value.Value, money.Currency, targetCurrency, date);
            return new Money(targetCurrency, converted);
        }

        // A NaN amount is not converted: its value is carried over and only the currency label
        // changes.
        return new Money(targetCurrency, money.Value);
    }

    public decimal Convert(decimal amount, Currency sourceCurrency, Currency targetCurrency, System.DateTime date)
    {
        if (TryGetExchangeRate(sourceCurrency, targetCurrency, out var rate))
        {
            TickerKey tickerKey = rate.CurrencyPairTicker.TickerKey;

            if (QuoteSeriesLoader.TryGetQuoteSeries(businessModelState.PortfolioManagerState.GetNotifier(), tickerKey, quotesType, out QuoteTimeSeries series))
            {
                // Takes the data point on the date if there is one, otherwise the nearest; both
                // extra arguments are passed as null.
                if (series.TryFindDataPointOrNearest(date, out DataPoint<IReadOnlyQuote> point, null, null))
                {
                    decimal? close = DecimalConverter.ToNullableDecimal(point.Value.Close);

                    if (close != null)
                    {
                        return (decimal)rate.ComputeMoney(close.Value, amount);
                    }
                }
            }
        }

        // If there is no map, no series, no data point or no close, the amount comes back in
        // source-currency units. Convert(Money) still labels it with the target currency.
        return amount;
    }

    public bool TryGetExchangeRate(Currency sourceCurrency, Currency targetCurrency, out CurrencyConversionMap rate)
    {
        TickerKey3 key = new TickerKey3(sourceCurrency.Code, targetCurrency.Code);
        if (!exchangeRates.TryGetValue(key, out rate))
        {
            CurrencyConversionMapObject map;
            // Each uncached pair opens a new unit of work for its lookup.
            if (CurrencyConversionMapCache.TryFindCurrencyMap(businessModelState.Session.GetSession().CreateUnitOfWork(), false, sourceCurrency.Code, targetCurrency.Code, out map))
            {
                rate = businessModelState.BusinessModelCache.GetCurrencyConversionMap(businessModelState, map);
                exchangeRates.Add(key, rate);
                return true;
            }
            else
            {
                rate = null;
                exchangeRates.Add(key, rate);
                return false;
            }
        }
        else
        {
            return rate != null;
        }
    }
}

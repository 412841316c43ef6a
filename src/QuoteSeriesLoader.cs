using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using Views;

public sealed class QuoteSeriesLoader
{
	[Serializable]
	private sealed class QuoteSelectors
	{
		public static readonly QuoteSelectors Instance = new QuoteSelectors();

		/// <summary>
		/// Delegates are created on first use and cached in these fields. If two threads race, the
		/// later write simply replaces an equivalent delegate.
		/// </summary>
		public static Func<IReadOnlyQuote, DateTime> EndOfDayDateSelector;

		public static Func<IReadOnlyQuote, DateTime> RealtimeDateSelector;

		public static Func<IReadOnlyQuote, DateTime> TickDateSelector;

		public static Func<IReadOnlyQuote, double> HighSelector;

		public static Func<IReadOnlyQuote, double> LowSelector;

		public static Func<IReadOnlyQuote, double> CloseSelector;

		public static Func<IReadOnlyQuote, double> OpenSelector;

		internal DateTime GetEndOfDayDate(IReadOnlyQuote quote)
		{
			return quote.DateTime;
		}

		internal DateTime GetRealtimeDate(IReadOnlyQuote quote)
		{
			return quote.DateTime;
		}

		internal double GetCloseValue(IReadOnlyQuote quote)
		{
			return quote.Close;
		}
	}

	public static bool TryGetQuoteSeriesInRange(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, DateTime startDate, DateTime endDate, out QuoteTimeSeries series)
	{
		IDateRange range = new DateRange(startDate, endDate);
		return TryGetTrimmedQuoteSeries(dataFeed, tickerKey, quotesType, range, out series);
	}

	public static bool TryGetTrimmedQuoteSeries(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, IDateRange range, out QuoteTimeSeries series)
	{
		// Only an Error result is rejected, and series is then null. Any other result type is
		// treated as usable data.
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKeyWithOptions(tickerKey, range);
		if (result.ResultType == Views.ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		// Trim dereferences both bounds, so it runs only when this range check returns true.
		// Otherwise the full series is returned.
		if (range.IsValid(true))
		{
			series.Trim(range.StartDate.Value, range.EndDate.Value);
		}
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteSeries(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, out QuoteTimeSeries series)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(tickerKey);
		if (result.ResultType == Views.ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		return true;
	}

	public static bool TryGetQuoteSeriesBySymbol(DataFeedSession dataFeed, string symbol, string exchange, TickerQuotesType quotesType, out QuoteTimeSeries series)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataBySymbol(symbol, exchange);
		if (result.ResultType == Views.ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteData(DataFeedSession dataFeed, TickerKey tickerKey, out ITickerSummary summary)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(tickerKey);
		if (result.ResultType == Views.ResultKind.Error)
		{
			summary = null;
			return false;
		}
		summary = GetTickerSummary(result.Value.CreateSource());
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteBySymbol(DataFeedSession dataFeed, string symbol, string exchange, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		return TryExtractQuote(dataFeed.GetTickerDataBySymbol(symbol, exchange), quotesType, out quote);
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuote(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		return TryExtractQuote(dataFeed.GetTickerDataByKey(tickerKey), quotesType, out quote);
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	private static bool TryExtractQuote(Result<LazyProviderBase> result, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		// Only Success is accepted here, whereas the series loaders above reject only Error. A
		// successful result with no latest quote also returns false.
		if (result.ResultType == Views.ResultKind.Value)
		{
			Optional<IReadOnlyQuote> latest = GetLatestQuote(quotesType, result.Value);
			if (latest.HasValue())
			{
				quote = latest.Value;
				return true;
			}
		}
		quote = null;
		return false;
	}

	private static QuoteTimeSeries BuildQuoteSeries(TickerQuotesType quotesType, LazyProviderBase provider)
	{
		QuoteTimeSeries result;
		switch (quotesType)
		{
		case TickerQuotesType.EndOfDay:
		{
			IReadOnlyList<IEndOfDayQuote> value = provider.GetCyhListProvider().GetQuotes();
			Func<IReadOnlyQuote, DateTime> keySelector;
			if ((keySelector = QuoteSelectors.EndOfDayDateSelector) == null)
			{
				keySelector = (QuoteSelectors.EndOfDayDateSelector = QuoteSelectors.Instance.GetEndOfDayDate);
			}
			result = new QuoteTimeSeries(value, keySelector);
			break;
		}
		case TickerQuotesType.Realtime:
		{
			IReadOnlyList<IRealtimeQuote> value = provider.GetDomListProvider().GetQuotes();
			Func<IReadOnlyQuote, DateTime> keySelector;
			if ((keySelector = QuoteSelectors.RealtimeDateSelector) == null)
			{
				keySelector = (QuoteSelectors.RealtimeDateSelector = QuoteSelectors.Instance.GetRealtimeDate);
			}
			result = new QuoteTimeSeries(value, keySelector);
			break;
		}
		case TickerQuotesType.Tick:
			result = new QuoteTimeSeries(provider.GetAhListProvider().GetQuotes(), (IReadOnlyQuote quote) => quote.DateTime);
			break;
		default:
			// Quote types without a provider mapping throw rather than returning an empty series.
			throw new Exception(string.Format(ResourceStrings.Lookup(-467481359), ResourceStrings.Lookup(-467533784), quotesType));
		}
		return result;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	private static Optional<IReadOnlyQuote> GetLatestQuote(TickerQuotesType quotesType, LazyProviderBase provider)
	{
		return quotesType switch
		{
			TickerQuotesType.EndOfDay => OptionFactory.UpcastOption<IReadOnlyQuote, IEndOfDayQuote>(provider.GetCyhSingleProvider()), 
			TickerQuotesType.Realtime => OptionFactory.UpcastOption<IReadOnlyQuote, IRealtimeQuote>(provider.GetDomSingleProvider()), 
			TickerQuotesType.Tick => OptionFactory.UpcastOption<IReadOnlyQuote, IQuoteSnapshot>(provider.GetAhSingleProvider()), 
			_ => throw new Exception(string.Format(ResourceStrings.Lookup(-467481359), ResourceStrings.Lookup(-467533784), quotesType)), 
		};
	}

	public static ValueTimeSeries SelectFieldSeries(QuoteTimeSeries series, QuoteFieldType fieldType)
	{
		switch (fieldType)
		{
		case QuoteFieldType.High:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.HighSelector) == null)
			{
				fieldSelector = (QuoteSelectors.HighSelector = (IReadOnlyQuote quote) => quote.High);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Low:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.LowSelector) == null)
			{
				fieldSelector = (QuoteSelectors.LowSelector = (IReadOnlyQuote quote) => quote.Low);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Close:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.CloseSelector) == null)
			{
				fieldSelector = (QuoteSelectors.CloseSelector = QuoteSelectors.Instance.GetCloseValue);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Open:
			return series.SelectField((IReadOnlyQuote quote) => quote.Open);
		default:
			throw new InvalidEnumException(fieldType, ResourceStrings.Lookup(-467525649));
		}
	}

	public static void UpdateTradePrice(DataFeedSession dataFeed, TradeBase trade, TickerQuotesType quotesType)
	{
		// A quote older than the trade's buy time is ignored, so a trade never shows a price from
		// before it was opened. Any existing price is then left as it was.
		if (TryGetQuote(dataFeed, trade.Ticker.TickerKey, quotesType, out var quote) && quote.DateTime >= trade.BuyDateTime)
		{
			trade.TickerPrice = DecimalConverter.ToNullableDecimal(quote.Close);
			trade.TickerPriceDateTime = quote.DateTime;
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "<Pending>")]
	public static void UpdateTradePriceAndTicker(DataFeedSession dataFeed, TradeBase trade, TickerQuotesType quotesType)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(trade.Ticker.TickerKey);
		if (result.ResultType == Views.ResultKind.Value)
		{
			Optional<IReadOnlyQuote> latest = GetLatestQuote(quotesType, result.Value);
			if (latest.HasValue() && latest.Value.DateTime >= trade.BuyDateTime)
			{
				trade.TickerPrice = DecimalConverter.ToNullableDecimal(latest.Value.Close);
				trade.TickerPriceDateTime = latest.Value.DateTime;
			}
			// The ticker is refreshed whenever the feed call succeeds, even if the price was
			// skipped because the quote was stale or missing.
			trade.Ticker.Update(GetTickerSummary(result.Value.CreateSource()));
		}
	}

	/// <summary>
	/// A snapshot carries the information of one kind of ticker (stock, currency pair or
	/// futures); the getters of the other kinds give null.
	/// </summary>
	private static ITickerSummary GetTickerSummary(DataSourceInfo source)
	{
		return source.GetStockInfo() ?? source.ProvideCurrencyPairInfo() ?? source.FuturesInfoCopy;
	}
}

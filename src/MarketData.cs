/*
 * Declares market data contracts: a quote snapshot with bid, ask and last values, a time series
 * source and a searchable time series, a quote selector delegate, currency conversion, and enums
 * naming update and download kinds. ITimeSeries builds on IReadOnlyList of data points and adds
 * lookups by DateTime, trimming and field projection.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.TimeSeries;

public interface IQuoteSnapshot : IReadOnlyQuote
{
    double Ask { get; }
    double AskSize { get; }
    double Bid { get; }
    double BidSize { get; }
    double Last { get; }
    double LastSize { get; }
    TickQuote Clone();
    TickQuote CloneTo( DateTime dateTime );
}

public interface ITimeSeriesSource : IChartHost
{
    Optional<ErrorResult> GetSeriesData( string name, ValueTimeSeries timeSeries );
    Optional<ErrorResult> GetSeries( string name );
    Optional<ErrorResult> GetAllSeries();
    IDisposable Subscribe();
}

/// <summary>
/// Indexed access and Count come from IReadOnlyList, so every series also acts as a list of
/// DataPoint values.
/// </summary>
public interface ITimeSeries<T> : IReadOnlyList<DataPoint<T>>
{
    bool Contains( DataPoint<T> dataPoint );
    bool Contains( DateTime dateTime );
    TimeSeriesDataList<T> GetTrimmedTimeSeriesDataList( DateTime startDateTime, DateTime endDateTime );
    DataPoint<T> NewestOrDefault();
    DataPoint<T> OldestOrDefault();
    TimeSeriesDataList<FieldT> SelectField<FieldT>( Func<T, FieldT> selector );
    bool TryFindDataPoint( DateTime dateTime, out DataPoint<T> dataPoint );
    /// <summary>
    /// Both bounds are nullable, so callers may pass null for either one.
    /// </summary>
    bool TryFindDataPointOrNearest( DateTime dateTime, out DataPoint<T> dataPoint, DateTime? minimumDateTime, DateTime? maximumDateTime );
    bool TryFindDataPointOrNearestNewer( DateTime dateTime, out DataPoint<T> dataPoint );
    bool TryFindDataPointOrNearestOlder( DateTime dateTime, out DataPoint<T> dataPoint );
}

public delegate IEnumerable<T> QuoteSelector<T>( IQuoteStore store, TickerKey tickerKey, int count ) where T : IReadOnlyQuote;

public enum UpdateMode
{
    Standard = 0,
    EventDriven = 1,
}

public delegate void ResultCallback( object sender, ValueChangedArgs e );

public interface ICurrencyConverter
{
    /// <summary>
    /// One overload carries the currency inside Money; the other takes a bare decimal with source
    /// and target currencies. Both take a DateTime.
    /// </summary>
    Money Convert( Money money, Currency targetCurrency, DateTime dateTime );
    decimal Convert( decimal amount, Currency sourceCurrency, Currency targetCurrency, DateTime dateTime );
    bool TryGetExchangeRate( Currency sourceCurrency, Currency targetCurrency, out CurrencyConversionMap exchangeRate );
}

public enum DataFeedUpdateKind
{
    /// <summary>
    /// With explicit values, UpdateDataFeeds is the default of an unset DataFeedUpdateKind.
    /// </summary>
    UpdateDataFeeds = 0,
    UpdateTickers = 1,
    UpdateTickerData = 2,
    UpdateDataRequirements = 3,
    UpdateDataRequirement = 4,
    UpdateDataFeedInstancePool = 5,
    RunDataFeed = 6,
    EnableDataFeed = 7,
}

public enum DownloadKind
{
    /// <summary>
    /// DownloadEndOfDayData is 0 and so is the default of an unset DownloadKind.
    /// </summary>
    DownloadEndOfDayData = 0,
    DownloadRealtimeData = 1,
    DownloadTickData = 2,
    DownloadTickerInfoData = 3,
    DownloadHistoricalDividendData = 4,
}

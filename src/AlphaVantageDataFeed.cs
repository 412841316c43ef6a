/*
 * Fetches daily stock bars from the Alpha Vantage time-series service and turns them into
 * end-of-day quotes. GetSettings builds the configuration through which the host stores an API key
 * and a market via the private setters. GetQuotes then reads those two fields to build the
 * request. It fills a URI template, downloads JSON inside a certificate-validation scope,
 * deserializes it into a daily series, and maps each day to a quote, converting dates to UTC when
 * market time-zone info is present.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;
using PortfolioManager.Core.Quote;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Plugin.AlphaVantage;

public sealed class AlphaVantageDataFeed : EndOfDayDataFeedBase
{
    #region Fields

    /// <summary>
    /// Relative query template whose symbol, outputsize and apikey placeholders are filled by name
    /// in GetQuotes and bound against alphaVantageDomain.
    /// </summary>
    private readonly UriTemplate endPointAlphaStockHistory;
    private readonly Uri alphaVantageDomain;
    /// <summary>
    /// Created once per feed instance and reused for every download.
    /// </summary>
    private readonly ProxyWebClient webClient  = new ProxyWebClient();

    /// <summary>
    /// Written only through the setting delegates registered in GetSettings; GetQuotes reads it to
    /// prefix the symbol.
    /// </summary>
    private AlphaVantageMarket market;

    private string apiKey;

    #endregion

    #region Constructors

    public AlphaVantageDataFeed()
    {
        // https://www.alphavantage.co/documentation/
        endPointAlphaStockHistory = new UriTemplate("query?function=TIME_SERIES_DAILY&symbol={symbol}&datatype=json&outputsize={outputsize}&apikey={apikey}");
        alphaVantageDomain = new Uri("https://www.alphavantage.co/");
    }

    #endregion

    #region Properties

    public static string ID { get; } = "fa037fb9-5876-4e9d-a4f3-0e8d4ca4ffd5";

    public static string Name { get; } = "alphavantage.co (stock)";

    public static string Version { get; } = "1.0.0.0";

    public static string Author { get; } = "web";

    public static string RequestMonitorId { get; } = "aV Stock End-of-Day Quotes";

    public static bool IsRetired { get; } = false;

    public static IDataFeedSettings GetSettings()
    {
        var dataFeedSettings = new DataFeedSettingsWrapper<AlphaVantageDataFeed>(ExpressionMode.Simple);

        // At most one request per 12-second window, which works out to five requests a minute.
        dataFeedSettings.CommonSettings.ThrottleRequests = true;
        dataFeedSettings.CommonSettings.MaximumNumberOfRequests = 1;
        dataFeedSettings.CommonSettings.ThrottleTimeSpanInSeconds = 12;

        dataFeedSettings.GetSimpleSettings().AddSetting("API-Key Settings", "Entry", "Your API Key", a => a.GetApiKey(), (a, b) => a.SetApiKey(b), string.Empty,
            (value, context) => value != null ? OptionalString.CreateEmpty() : new OptionalString("The API key must be set."));

        // The offered choices are the known markets, and the first of them is the default.
        dataFeedSettings.GetSimpleSettings().AddSelectItemSetting<AlphaVantageMarket>("Market", "Select", string.Empty, a => a.GetMarket(), (a, b) => a.SetMarket(b),
            AlphaVantageMarkets.GetMarkets(), CollectionHelpers.FirstOrDefaultArray(AlphaVantageMarkets.GetMarkets()), b => b.MarketDescription, b => b.MarketDescription,
            (value, context) => value != null ? OptionalString.CreateEmpty() : new OptionalString("A market must be selected."));

        return dataFeedSettings;
    }

    public AlphaVantageMarket GetMarket()
    {
        return market;
    }

    private void SetMarket(AlphaVantageMarket value)
    {
        market = value;
    }

    public string GetApiKey()
    {
        return apiKey;
    }

    private void SetApiKey(string value)
    {
        apiKey = value;
    }

    #endregion

    #region Interface IDataCollector

    public override IEndOfDayQuote[] GetQuotes(SymbolBase info, Optional<IEndOfDayQuote> cachedQuotes, DateTime startDate, DateTime endDate)
    {
        // A null, empty or whitespace key stops the request before any network call.
        if (string.IsNullOrWhiteSpace(GetApiKey())) throw new Exception("Your API key is not set.");

        var current = DateTime.Now;

        string outputSize;
        // Picks the output size from the gap between now and startDate: a start 150 days back
        // gives full, 30 days back gives compact, and a start at or after now also gives full.
        if (current > startDate)
        {
            outputSize = (current - startDate).TotalDays > 100 ? "full" : "compact";
        }
        else
        {
            outputSize = "full";
        }

        var nvc = new NameValueCollection();

        // The symbol is sent as the market name, a colon, then the ticker, so ticker ABC in market
        // XYZ becomes XYZ:ABC.
        nvc.Add("symbol", $"{GetMarket().MarketName}:{info.Symbol}");
        nvc.Add("outputsize", outputSize);
        nvc.Add("apikey", GetApiKey());

        var uri = endPointAlphaStockHistory.BindByName(alphaVantageDomain, nvc);

        string json;
        // The download sits inside this using block, so the validator scope ends before any
        // parsing starts.
        using (new HostCertificateValidator("AlphaVantageDeserialization"))
        {
            json = webClient.DownloadString(uri);
        }

        // Day keys parse as plain dates with unspecified kind, so the conversion below treats them
        // as times local to the market.
        var deserializingSettings = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd",
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            DateParseHandling = DateParseHandling.DateTime
        };

        var stockQuotes = JsonConvert.DeserializeObject<StockSeriesResponse>(json, deserializingSettings);

        var quotes = new ResultList<IEndOfDayQuote>();

        // Each entry of the daily series yields exactly one quote, and fixed zeros fill the
        // remaining quote fields.
        foreach (KeyValuePair<DateTime, DailyPriceBar> day in stockQuotes.DailySeries)
        {
            // Without market info, the date is kept exactly as parsed.
            var dailyBar = new EndOfDayQuote(
                day.Value.Close,
                day.Value.Open,
                day.Value.High,
                day.Value.Low,
                day.Value.Volume,
                0,
                MarketInfo.HasValue() ? TimeZoneInfo.ConvertTimeToUtc(day.Key, MarketInfo.Value.TimeZoneInfo) : day.Key,
                0,
                0,
                QuoteStatus.New);

            quotes.Add(dailyBar);
        }

        return quotes.ToArray();
    }

    #endregion Interface IDataCollector
}

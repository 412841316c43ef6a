/*
 * Fetches intraday price bars for one symbol from Alpha Vantage and turns them into realtime
 * quotes. GetSettings registers three user settings: API key, market and rating tier. Each
 * setting's getter and private setter reads or fills an instance field, and GetQuotes reads those
 * fields back. GetQuotes rejects a blank key, picks an output size from the tier and start time,
 * expands the query template, then downloads and deserializes the JSON. It converts each bar's
 * timestamp to UTC when market time-zone information is present, and requests are throttled
 * through the common settings.
 */
using System;
using System.Collections.Specialized;
using PortfolioManager.Core.Quote;
using PortfolioManager.DataFeed.Core.Logging;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Utility;
using PortfolioManager.DataFeed.Core.WebClientWrapper;
using PortfolioManager.DataFeed.Plugin.AlphaVantage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public sealed class AlphaVantageDataFeed2 : RealtimeDataFeedBase
{
    private readonly UriTemplate _uriTemplate;
    private readonly Uri _baseUrl;
    private readonly ProxyWebClient _wrappedWebClient;

    /// <summary>
    /// Set only through the setting lambdas registered in GetSettings; GetQuotes needs it set,
    /// since it reads MarketName from it.
    /// </summary>
    private AlphaVantageMarket _alphaVantageMarket;
    private string _interval;
    private string _alphaVantageApiKey;

    public AlphaVantageDataFeed2()
    {
        _wrappedWebClient = new ProxyWebClient();

        // The template binds function, symbol, interval, outputsize and apikey only; other
        // parameters given to BindByName are not part of the expanded query.
        _uriTemplate = new UriTemplate("query{?function,symbol,interval,outputsize,apikey}");
        _baseUrl = new Uri("https://www.alphavantage.co/");
    }

    public static string ID
    {
        get { return "014dbc98-e92f-49d4-ad7f-6083eb6e4a8d"; }
    }

    public static string Name
    {
        get { return "Alpha Vantage"; }
    }

    public static string Version
    {
        get { return "1.2"; }
    }

    public static string Author
    {
        get { return "NordeFen"; }
    }

    public static bool IsRetired
    {
        get { return false; }
    }

    public static string RequestMonitorId
    {
        get
        {
            return typeof(AlphaVantageDataFeed2).ToString();
        }
    }

    public static IDataFeedSettings GetSettings()
    {
        var alphaVantageSettings = new DataFeedSettingsWrapper<AlphaVantageDataFeed2>(ExpressionMode.Simple);

        // With throttling on, the common settings allow 1 request per 12-second span.
        alphaVantageSettings.CommonSettings.ThrottleRequests = true;
        alphaVantageSettings.CommonSettings.MaximumNumberOfRequests = 1;
        alphaVantageSettings.CommonSettings.ThrottleTimeSpanInSeconds = 12;

        // The default is string.Empty and the validator rejects only null, so an empty or blank
        // key passes here and is refused only when GetQuotes runs.
        alphaVantageSettings.GetSimpleSettings().AddSetting("API_KEY",
            "API Access Token",
            Strings.AlphaVantageApiSettingsGuide,
            ft => ft.GetApiKey(),
            (ft, alphaVantageApiKey) => ft.SetApiKey(alphaVantageApiKey),
            string.Empty,
            (apiKey, values) =>
            {
                if (apiKey == null)
                {
                    return new OptionalString("API key is required.");
                }

                return OptionalString.CreateEmpty();
            });

        // Offers the markets from AlphaVantageMarkets.GetMarkets; both item projections use
        // MarketDescription, and a null choice is reported as required.
        alphaVantageSettings.GetSimpleSettings().AddSelectItemSetting<AlphaVantageMarket>("alphaVantageMarkets",
            "Markets",
            Strings.AlphaVantageMarketsGuide,
            ft => ft.GetMarket(),
            (ft, market) => ft.SetMarket(market),
            AlphaVantageMarkets.GetMarkets(),
            CollectionHelpers.FirstOrDefaultArray(AlphaVantageMarkets.GetMarkets()),
            market => market.MarketDescription,
            market => market.MarketDescription,
            (market, values) =>
            {
                if (market == null)
                {
                    return new OptionalString("Market is required.");
                }

                return OptionalString.CreateEmpty();
            });

        // Tiers are stored through SetInterval as they are; GetQuotes and
        // getAppropriateOutputSizeParameter read them as bar spacings of 1, 5, 15, 30 and 60
        // minutes.
        var ratingTiers = new[] {"1", "2", "3", "4", "5"};

        alphaVantageSettings.GetSimpleSettings().AddSelectItemSetting<string>("ratingTier",
            "Rating Tier",
            Strings.RatingTierGuide,
            ft => ft.GetInterval(),
            (ft, s) => ft.SetInterval(s),
            ratingTiers,
            CollectionHelpers.FirstOrDefaultArray(ratingTiers),
            pv => pv,
            pv => pv,
            (pv, json) =>
            {
                if (string.IsNullOrWhiteSpace(pv))
                {
                    return new OptionalString("Needs entitlements!");
                }

                return OptionalString.CreateEmpty();
            });

        return alphaVantageSettings;
    }

    public AlphaVantageMarket GetMarket()
    {
        return _alphaVantageMarket;
    }

    private void SetMarket(AlphaVantageMarket alphaVantageMarket)
    {
        _alphaVantageMarket = alphaVantageMarket;
    }

    public string GetInterval()
    {
        return _interval;
    }

    private void SetInterval(string interval)
    {
        _interval = interval;
    }

    public string GetApiKey()
    {
        return _alphaVantageApiKey;
    }

    private void SetApiKey(string alphaVantageApiKey)
    {
        _alphaVantageApiKey = alphaVantageApiKey;
    }


    /// <summary>
    /// Needs the API key, market and tier set first; start decides the output size, and each
    /// returned quote is one bar from the response.
    /// </summary>
    public override IRealtimeQuote[] GetQuotes(SymbolBase investmentPosition, Optional<IRealtimeQuote> lastQuote, DateTime start,
        DateTime end)
    {
        if(string.IsNullOrWhiteSpace(GetApiKey()))
        {
            throw new Exception("Invalid API Key for Alpha Vantage");
        }

        var outputsize = getAppropriateOutputSizeParameter(GetInterval(), start, end);
        
        var parameters = new NameValueCollection
        {
            {"function", "TIME_SERIES_INTRADAY_EXTENDED"},
            {"symbol", string.Format("{0}:{1}", GetMarket().MarketName, investmentPosition.Symbol)},
            // Tiers "1" to "5" stand for the bar spacings getAppropriateOutputSizeParameter counts in.
            {"interval", GetInterval() switch { "1" => "1min", "2" => "5min", "3" => "15min", "4" => "30min", "5" => "60min", _ => null }},
            {"outputsize", outputsize},
            {"apikey", GetApiKey()}
        };
        
        var targetUri = _uriTemplate.BindByName(_baseUrl, parameters);

        string content;
        // The download runs inside a HostCertificateValidator scope that is disposed once the
        // string arrives, so the scope covers only this request.
        using (new HostCertificateValidator("AlphaVantage DataDownload"))
        {
            content = _wrappedWebClient.DownloadString(targetUri);
        }

        // Keys are parsed as yyyy-MM-dd HH:mm:ss with Unspecified kind, which
        // TimeZoneInfo.ConvertTimeToUtc accepts for any source zone, so they are read as
        // market-local times.
        var settings = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd HH:mm:ss",
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            DateParseHandling = DateParseHandling.DateTime
        };

        var rootObject =
            JsonConvert.DeserializeObject<QuoteCache>(content, settings);

        var realTimeQuotes = new ResultList<IRealtimeQuote>();

        // Each entry's key is its bar time; with MarketInfo present it is shifted from the market
        // zone to UTC, otherwise it is kept as parsed. The trailing 0, 0 and QuoteStatus.New are
        // the same for every bar.
        foreach (var item in rootObject.RealtimeQuoteByDate)
        {
            var realTimeQuote =
                new RealtimeQuote(item.Value.Close, item.Value.Open, item.Value.High, item.Value.Low, item.Value.Volume, MarketInfo.HasValue() ? TimeZoneInfo.ConvertTimeToUtc(item.Key, MarketInfo.Value.TimeZoneInfo) : item.Key, 0, 0, QuoteStatus.New);
            realTimeQuotes.Add(realTimeQuote);
        }

        return realTimeQuotes.ToArray();
    }

    /// <summary>
    /// Returns "full" or "compact" by estimating how many bars of the tier's spacing lie between
    /// start and now and comparing that with 100. Example: tier "3" with start 2,000 minutes ago
    /// gives 2000 / 15 ≈ 133 bars, so "full"; start 600 minutes ago gives 40 bars, so "compact".
    /// </summary>
    public static string getAppropriateOutputSizeParameter(string ratingTier, DateTime start, DateTime end)
    {
        var now = DateTime.Now;
        if (now > start)
        {
            // Tiers "1" to "4" divide elapsed minutes by 1, 5, 15 and 30; tier "5" uses elapsed
            // hours, the same as minutes divided by 60. Exactly 100 bars still gives "compact".
            switch (ratingTier)
            {
                case "1":
                {
                    if ((now - start).TotalMinutes > 100)
                    {
                        return "full";
                    }

                    return "compact";
                }

                case "2":
                {
                    if ((now - start).TotalMinutes / 5 > 100)
                    {
                        return "full";
                    }

                    return "compact";
                }

                case "3":
                {
                    if ((now - start).TotalMinutes / 15 > 100)
                    {
                        return "full";
                    }

                    return "compact";
                }

                case "4":
                {
                    if ((now - start).TotalMinutes / 30 > 100)
                    {
                        return "full";
                    }

                    return "compact";
                }

                case "5":
                {
                    if ((now - start).TotalHours > 100)
                    {
                        return "full";
                    }

                    return "compact";
                }
            }
        }

        // Reached when start is not before the local now or the tier is outside "1" to "5"; both
        // cases request "full".
        return "full";
    }
}

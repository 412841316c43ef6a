/*
 * Historical dividend feed that downloads dividend history as CSV from Yahoo Finance and turns
 * each row into a dividend record. A static cache shared by every instance holds a configuration.
 * Its name is sent as a cookie and its description as the crumb query parameter. GetDividends
 * clamps the date range, builds the request URL from a template, parses the CSV and, on HTTP 401,
 * renews the shared configuration and retries once. GetSettings lets the user choose the market,
 * whose ticker suffix is appended to every symbol.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using CsvHelper;
using CsvHelper.Configuration;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Plugin.Yahoo;

public sealed class YahooDividendFeed : HistoricalDividendDataFeedBase
{
    #region Private fields

    /// <summary>
    /// Shared by all instances. Every read or renewal in this class locks on this object.
    /// </summary>
    private static readonly RenewableCache _configurationCache;

    /// <summary>
    /// This instance's copy of the cached configuration. RenewConfiguration compares its Version
    /// with the cache's before renewing.
    /// </summary>
    private VersionInfo _configuration;

    private readonly ProxyWebClient _dividendDataDownloader;

    private readonly UriTemplate _urlTemplate;

    private readonly Uri _baseUrl;

    private readonly CsvConfiguration _csvConfiguration;

    private YahooFinanceMarket _market;

    #endregion Private fields

    #region Constructor

    static YahooDividendFeed()
    {
        _configurationCache = new RenewableCache();
        // Filled once, when the type is first used, so each instance constructor can read a value
        // straight away.
        _configurationCache.Renew(ResourceStrings.Lookup(-467409671), 10);
    }

    public YahooDividendFeed() : base()
    {
        lock (_configurationCache)
        {
            _configuration = _configurationCache.GetValue();
        }
        _dividendDataDownloader = new ProxyWebClient();
        // Set once here. It is replaced only when GetDividends receives a 401 and renews the
        // configuration.
        _dividendDataDownloader.Headers.Add(HttpRequestHeader.Cookie, _configuration.GetName());
        _urlTemplate = new UriTemplate(ResourceStrings.Lookup(-467413458));
        _baseUrl = new Uri(ResourceStrings.Lookup(-467409798));
        // Invariant culture makes numbers and dates in the CSV parse the same under any machine
        // locale. A header row is expected, blank lines are skipped and fields are trimmed.
        _csvConfiguration = new CsvConfiguration(CultureInfo.InvariantCulture);
        _csvConfiguration.HasHeaderRecord = true;
        _csvConfiguration.IgnoreBlankLines = true;
        _csvConfiguration.TrimOptions = TrimOptions.Trim;
        _csvConfiguration.Delimiter = ",";
    }

    #endregion Constructor

    #region Meta Information

    public static string ID => "Yahoo_Historical_Dividend_Data_Feed_Plugin";
    public static string Name => "Yahoo Finance Historical Dividend Plugin";
    public static string Version => "0.0.0.1";
    public static string Author => "Sam Sample";
    public static bool IsRetired => false;
    public static string RequestMonitorId => "YahooMon3";

    #endregion

    #region Settings

    public static IDataFeedSettings GetSettings()
    {
        // Throttling allows at most 2 requests in each 1-second window. The market choice defaults
        // to the first registered market. The validation callback returns an empty message when a
        // market is selected and an error text when none is.
        var s = new DataFeedSettingsWrapper<YahooDividendFeed>(ExpressionMode.Simple);
        s.CommonSettings.ThrottleRequests = true;
        s.CommonSettings.MaximumNumberOfRequests = 2;
        s.CommonSettings.ThrottleTimeSpanInSeconds = 1;
        var settings = s.GetSimpleSettings();
        settings.AddSelectItemSetting<YahooFinanceMarket>(
            ResourceStrings.Lookup(-467429710),
            ResourceStrings.Lookup(-467409436),
            ResourceStrings.Lookup(-467409515),
            pi => pi.GetMarket(),
            (pi, market) => pi.SetMarket(market),
            YahooFinanceMarketRegistry.GetYahooMarkets(),
            CollectionHelpers.FirstOrDefaultArray(YahooFinanceMarketRegistry.GetYahooMarkets()),
            p => p.MarketName,
            o => o.MarketName,
            (o, dic) => o != null ? OptionalString.CreateEmpty() : new OptionalString(ResourceStrings.Lookup(-467404502)));
        return s;
    }

    #endregion Settings

    public YahooFinanceMarket GetMarket()
    {
        return _market;
    }

    /// <summary>
    /// Called through the setter lambda that GetSettings registers for the market setting.
    /// </summary>
    private void SetMarket(YahooFinanceMarket market)
    {
        _market = market;
    }

    public override IHistoricalDividend[] GetDividends(SymbolBase instrument, Optional<IHistoricalDividend> parameters, DateTime startDate, DateTime endDate)
    {
        var now = DateTime.Now;
        if (endDate > now) endDate = now;
        // Ranges shorter than one whole day return empty without a request. For example, 09:00 to
        // 20:00 on the same day gives Days 0. A start date later than now also ends up here after
        // endDate is clamped.
        if (startDate > endDate || (endDate - startDate).Days < 1)
        {
            return new DividendRecord[0];
        }
        var queryParameters = new NameValueCollection();
        queryParameters.Add("crumb", _configuration.GetDescription());
        // A market must be set first, because its TickerSymbolSuffix is appended. For example,
        // "SAP" with suffix ".DE" becomes "SAP.DE".
        queryParameters.Add("symbol", instrument.Symbol + GetMarket().TickerSymbolSuffix);
        // new DateTimeOffset(DateTime) applies the local zone offset for Local and Unspecified
        // kinds, so the Unix seconds depend on the dates' Kind.
        queryParameters.Add("period1", new DateTimeOffset(startDate).ToUnixTimeSeconds().ToString());
        queryParameters.Add("period2", new DateTimeOffset(endDate).ToUnixTimeSeconds().ToString());
        var url = _urlTemplate.BindByName(_baseUrl, queryParameters);

        // The loop makes at most two attempts. A 401 renews the configuration and retries with the
        // new cookie and crumb. A 400 breaks out and returns an empty array. Any other
        // WebException, or one without an HTTP response, is rethrown. A second 401 also falls
        // through to the empty result.
        for (int retry = 0; retry < 2; retry++)
        {
            try
            {
                var tr = new StringReader(_dividendDataDownloader.DownloadString(url));
                var r = new CsvReader(tr, _csvConfiguration);
                r.Context.RegisterClassMap<DividendRecordMap>();
                var records = new ResultList<IHistoricalDividend>();
                while (r.Read())
                {
                    var record = r.GetRecord<PortfolioManager.DataFeed.Plugin.Yahoo.YahooHistoricalDividend.YahooDividendRecord>();
                    if (record != null)
                    {
                        // For the ".DE" market each row becomes a FrankedDividend with factor 1m.
                        // Other markets get a plain DividendRecord. Both use the ex-dividend date
                        // for their first two dates, the second with its kind set to Unspecified.
                        if (GetMarket().TickerSymbolSuffix == ".DE")
                        {
                            var val = new FrankedDividend(record.ExDividendDate, DateTime.SpecifyKind(record.ExDividendDate, DateTimeKind.Unspecified), record.RatePerUnit, 1m, HistoricalDividendStatus.New);
                            records.Add(val);
                        }
                        else
                        {
                            var val = new DividendRecord(record.ExDividendDate, DateTime.SpecifyKind(record.ExDividendDate, DateTimeKind.Unspecified), record.RatePerUnit, HistoricalDividendStatus.New);
                            records.Add(val);
                        }
                    }
                }
                return records.ToArray();
            }
            catch (WebException x)
            {
                if (x.Response is HttpWebResponse resp)
                {
                    if (resp.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        RenewConfiguration();
                        // The indexer replaces the existing cookie header instead of adding a
                        // second value.
                        _dividendDataDownloader.Headers[HttpRequestHeader.Cookie] = _configuration.GetName();
                        queryParameters["crumb"] = _configuration.GetDescription();
                        // The URL is rebuilt because the crumb is bound into it as a query
                        // parameter.
                        url = _urlTemplate.BindByName(_baseUrl, queryParameters);
                        continue;
                    }
                    if (resp.StatusCode == HttpStatusCode.BadRequest)
                    {
                        break;
                    }
                }

                throw;
            }
        }
        return new DividendRecord[0];

    }

    /// <summary>
    /// Under the cache lock, returns without renewing when the cached Version is lower than this
    /// instance's. Otherwise it renews with the same arguments as the static constructor and adopts
    /// the new value only when Renew returns true. If Renew returns false, the retry reuses the
    /// unchanged cookie and crumb.
    /// </summary>
    private void RenewConfiguration()
    {
        lock (_configurationCache)
        {
            if (_configurationCache.GetValue().Version < _configuration.Version)
            {
                return;
            }
            if (_configurationCache.Renew(ResourceStrings.Lookup(-467409671), 10))
            {
                _configuration = _configurationCache.GetValue();
            }
        }
    }

}

/*
 * Fetches ticker summary data from Yahoo Finance's quoteSummary endpoint for a symbol suffixed
 * with the selected market, and maps it onto a ticker info object. GetSettings registers a market
 * select setting whose setter stores the choice in _selectedStockYahooFinanceMarket, which
 * GetTickerInfoData reads, so a market must be set before any request. Dividend-source requests
 * get a StockFundamentals filled from the summary plus a second download, reduced to a metric map
 * by GetStockMetricsFromRawData and read through the TryParse helpers. Currency pairs and futures
 * get only the shared fields. A reply without a usable quoteResponse is mailed through
 * SendAMessage before a DataFeedException is thrown.
 */
using MimeKit;
using Newtonsoft.Json.Linq;
using OpenScraping;
using OpenScraping.Config;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Plugin.Yahoo;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooStockInfoData;
using PortfolioManager.Util.DateTimeParse;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;

public sealed class YahooTickerInfoDataFeed : TickerInfoDataDataFeedBase
{
    /// <summary>
    /// The summary and statistics templates differ only in the modules query value; both bind
    /// against the same base host.
    /// </summary>
    private readonly UriTemplate _stockTickerQuoteModuleSummaryUriTemplate;
    private readonly Uri _stockTickerQuoteModuleSummaryBaseUri;
    private readonly UriTemplate _stockTickerQuoteModuleStatisticsUriTemplate;
    private readonly Uri _stockTickerQuoteModuleStatisticsBaseUri;
    /// <summary>
    /// One client instance serves both downloads of every request made through this feed object.
    /// </summary>
    private readonly ProxyWebClient _capsLockCachedWebClient;
    /// <summary>
    /// Written only through the market setting's setter; GetTickerInfoData reads its
    /// TickerSymbolSuffix, so a null value makes a request throw before any download.
    /// </summary>
    private YahooFinanceMarket _selectedStockYahooFinanceMarket;

    public YahooTickerInfoDataFeed()
    {
        this._capsLockCachedWebClient = new ProxyWebClient();
        this._stockTickerQuoteModuleSummaryUriTemplate = new UriTemplate("{Version}/finance/quoteSummary/{Symbol}?formatted=false&lang=en-US&region=US&modules=summaryDetail");
        this._stockTickerQuoteModuleSummaryBaseUri = new Uri(@"https://query1.finance.yahoo.com");

        this._stockTickerQuoteModuleStatisticsUriTemplate = new UriTemplate("{Version}/finance/quoteSummary/{Symbol}?formatted=false&lang=en-US&region=US&modules=defaultKeyStatistics");
        this._stockTickerQuoteModuleStatisticsBaseUri = new Uri(@"https://query1.finance.yahoo.com");
    }

    /// <summary>
    /// Shared by all instances; read and raised only inside the lock on _lockObject in
    /// SendAMessage.
    /// </summary>
    private static int _sendMailTryCount = 0;

    private static object _lockObject = new object();

    public static string ID => "d2e91c71-8d4c-4d1a-81f7-6a9c7cc6c1da";

    public static string Name => "Yahoo Finance API";

    public static string Version => "1.8";

    public static string Author => "Sam Example";

    public static bool IsRetired => false;

    public static string RequestMonitorId => "PM-DF14-YAHOOFINANCE";

    public static IDataFeedSettings GetSettings()
    {
        // Throttling is switched on with MaximumNumberOfRequests 2 over a
        // ThrottleTimeSpanInSeconds of 1.
        var dataFeedSettings = new DataFeedSettingsWrapper<YahooTickerInfoDataFeed>(ExpressionMode.Simple);

        dataFeedSettings.CommonSettings.ThrottleRequests = true;
        dataFeedSettings.CommonSettings.MaximumNumberOfRequests = 2;
        dataFeedSettings.CommonSettings.ThrottleTimeSpanInSeconds = 1;

        var settingsRegistry = dataFeedSettings.GetSimpleSettings();

        // Reads and writes go through GetMarket and SetSelectedStockYahooFinanceMarket; the
        // choices and the default both come from the registry's markets, both projections use
        // MarketName, and the validator returns an error text only when the market is null.
        settingsRegistry.AddSelectItemSetting<YahooFinanceMarket>(
            YahooFinanceDataFeedSelectionParameters.YAHOO_MARKET,
            @"Market",
            @"Defines the market of the stocks which are to download the information from Yahoo API (stock_{• stock code}.{ticker symbol suffix of market of stock}).",
            plugin => plugin.GetMarket(),
            (plugin, yahooFinanceMarket) => plugin.SetSelectedStockYahooFinanceMarket(yahooFinanceMarket),
            YahooFinanceMarketRegistry.GetYahooMarkets(),
            CollectionHelpers.FirstOrDefaultArray(YahooFinanceMarketRegistry.GetYahooMarkets()),
            market => market.MarketName,
            market => market.MarketName,
            (market, values) => market == null
                ? new OptionalString(@"No market selected.")
                : OptionalString.CreateEmpty()
        );

        return dataFeedSettings;
    }

    public YahooFinanceMarket GetMarket()
    {
        return this._selectedStockYahooFinanceMarket;
    }

    private void SetSelectedStockYahooFinanceMarket(YahooFinanceMarket p)
    {
        this._selectedStockYahooFinanceMarket = p;
    }

    public override Optional<ITickerSummary> GetTickerInfoData(SymbolBase dataFeedTickerInfoDataRequest)
    {
        // Example: symbol "ABC" with a market suffix ".XY" gives "ABC.XY", which is bound into the
        // template's Symbol variable.
        string stockTickerRepresentation = string.Format("{0}{1}", dataFeedTickerInfoDataRequest.Symbol, this.GetMarket().TickerSymbolSuffix);

        Uri stockTickerQuoteModuleSummaryUri = this.GetStockTickerQuoteModuleSummaryUri(stockTickerRepresentation);

        // Download and JSON parse errors propagate as thrown; only a missing or null quoteResponse
        // is mailed.
        string downloadedYahooText = this._capsLockCachedWebClient.DownloadString(stockTickerQuoteModuleSummaryUri);

        JObject jObject = JObject.Parse(downloadedYahooText);

        JToken quoteResponseToken = jObject.GetValue(@"quoteResponse");

        // Mails the raw reply so an unexpected response shape can be examined. SendAMessage
        // returns normally, and the request then fails with a DataFeedException.
        if (quoteResponseToken == null)
        {
            SendAMessage(downloadedYahooText);
            throw new DataFeedException("Yahoo returned an unexpected response.");
        }

        // A JSON null under quoteResponse can map to null here, which the next check treats the
        // same as a missing token.
        YahooQuoteResponse yahooQuoteResponse = quoteResponseToken.ToObject<YahooQuoteResponse>();

        if (yahooQuoteResponse == null)
        {
            SendAMessage(downloadedYahooText);
            throw new DataFeedException("Yahoo returned an unexpected response.");
        }

        // Any non-null Error, whatever its content, leads to the DataFeedException at the end of
        // this method.
        if (yahooQuoteResponse.Error == null)
        {
            // First() throws InvalidOperationException when YahooData is empty, and any entries
            // after the first are ignored.
            YahooData yahooData = yahooQuoteResponse.YahooData.First();
            TickerInfoBase tickerInfoData;

            // The runtime type of the request picks the result class: the first matching test
            // wins, and an unlisted type throws a plain Exception rather than DataFeedException.
            if (dataFeedTickerInfoDataRequest is DividendSource)
            {
                StockFundamentals stockInfoData = new StockFundamentals();

                Uri stockTickerQuoteModuleStatisticsUri = this.GetStockTickerQuoteModuleStatisticsUri(stockTickerRepresentation);
                // Only dividend sources cost this second request, to the statistics module, whose
                // text is reduced to a map from trimmed subtitle to trimmed value.
                IReadOnlyDictionary<string, string> metrics = GetStockMetricsFromRawData(this._capsLockCachedWebClient.DownloadString(stockTickerQuoteModuleStatisticsUri));

                // Both variables refer to the same object, so the writes below through
                // stockInfoData still land in the returned result.
                tickerInfoData = stockInfoData;

                stockInfoData.EarningsPerShare = yahooData.EpsTrailingTwelveMonths;
                stockInfoData.BookValuePerShare = yahooData.BookValue;
                stockInfoData.PriceToEarningsRatio = yahooData.TrailingPE;
                stockInfoData.MarketCapitalization = yahooData.MarketCap;

                // Each metric is optional: a missing key, the text "N/A" or unparsable text leaves
                // the property at its default.
                if (TryParseDecimal(metrics, "TRAILING_ANNUAL_DIVIDEND_RATE", out decimal TrailingAnnualDividendRatePerUnit))
                {
                    stockInfoData.TrailingAnnualDividendRatePerUnit = TrailingAnnualDividendRatePerUnit;
                }

                if (TryParseDecimal(metrics, "TRAILING_ANNUAL_DIVIDEND_YIELD", out decimal TrailingAnnualDividendYield))
                {
                    // Yields arrive as percentages: "2.5%" loses its percent sign in
                    // TryParseDecimal, giving 2.5, and dividing by 100 stores 0.025.
                    stockInfoData.TrailingAnnualDividendYield = TrailingAnnualDividendYield / 100;
                }

                if (TryParseDecimal(metrics, "FORWARD_ANNUAL_DIVIDEND_RATE", out decimal ForwardAnnualDividendRatePerUnit))
                {
                    stockInfoData.ForwardAnnualDividendRatePerUnit = ForwardAnnualDividendRatePerUnit;
                }

                if (TryParseDecimal(metrics, "FORWARD_ANNUAL_DIVIDEND_YIELD", out decimal ForwardAnnualDividendYield))
                {
                    stockInfoData.ForwardAnnualDividendYield = ForwardAnnualDividendYield / 100;
                }

                if (TryParseDecimal(metrics, "PAYOUT_RATIO", out decimal DividendPayoutRatio))
                {
                    // Payout ratio gets the same percent-to-fraction scaling as the yields, while
                    // the per-unit rates and price ratios are stored as parsed.
                    stockInfoData.DividendPayoutRatio = DividendPayoutRatio / 100;
                }

                if (TryParseDecimal(metrics, "PRICE_SALES_TTM", out decimal PriceSalesTTM))
                {
                    stockInfoData.PriceToSalesRatio = PriceSalesTTM;
                }

                if (TryParseDecimal(metrics, "PRICE_EARNINGS_TO_GROWTH", out decimal PriceEarningsToGrowth))
                {
                    stockInfoData.PriceEarningsToGrowthRatio = PriceEarningsToGrowth;
                }

                // Float shares are the only metric read as a whole number, through TryParseLong.
                if (TryParseLong(metrics, "FLOAT_SHARES", out long FloatShares))
                {
                    stockInfoData.FloatingStock = FloatShares;
                }
            }
            else if (dataFeedTickerInfoDataRequest is CurrencyPairModel)
            {
                tickerInfoData = new CurrencyPairInfoData();
            }
            else if (dataFeedTickerInfoDataRequest is FuturesInfoViewModel)
            {
                tickerInfoData = new FuturesTickerInfo();
            }
            else
            {
                throw new Exception(String.Format("The implementation of the dataFeed '{0}'  does not consider the TickerInfoRequest '{1}'.", nameof(YahooTickerInfoDataFeed), dataFeedTickerInfoDataRequest.GetType()));
            }

            // These five summary fields are common to all three result classes, so they are set
            // once here after the type-specific branch.
            tickerInfoData.Description = yahooData.LongName;
            tickerInfoData.FiftyTwoWeekHigh = yahooData.FiftyTwoWeekHigh;
            tickerInfoData.FiftyTwoWeekLow = yahooData.FiftyTwoWeekLow;
            tickerInfoData.FiftyDayAverage = yahooData.FiftyDayAverage;
            tickerInfoData.TwoHundredDayAverage = yahooData.TwoHundredDayAverage;
            return tickerInfoData;
        }
        else
            throw new DataFeedException("Yahoo says the requested ticker is not available.");
    }

    /// <summary>
    /// Binds the ticker text to the summary template's Symbol variable against the stored base
    /// host.
    /// </summary>
    private Uri GetStockTickerQuoteModuleSummaryUri(string stockTickerRepresentation)
    {
        NameValueCollection getUriTemplateParameters = new NameValueCollection();

        getUriTemplateParameters.Add("Symbol", stockTickerRepresentation);

        Uri baseUri = this._stockTickerQuoteModuleSummaryUriTemplate.BindByName(
        this._stockTickerQuoteModuleSummaryBaseUri,
            getUriTemplateParameters);

        return baseUri;
    }

    /// <summary>
    /// Builds the statistics URI the same way, with the template that requests the
    /// defaultKeyStatistics module.
    /// </summary>
    private Uri GetStockTickerQuoteModuleStatisticsUri(string stockTickerRepresentation)
    {
        NameValueCollection getUriTemplateParameters = new NameValueCollection();

        getUriTemplateParameters.Add("Symbol", stockTickerRepresentation);
        getUriTemplateParameters.Add("Ticker", stockTickerRepresentation);

        Uri baseUri = this._stockTickerQuoteModuleStatisticsUriTemplate.BindByName(
        this._stockTickerQuoteModuleStatisticsBaseUri,
            getUriTemplateParameters);

        return baseUri;
    }

    private static bool TryParseDateTime(IReadOnlyDictionary<string, string> metrics, string key, out DateTime result)
    {
        if (metrics.TryGetValue(key, out string doubleText))
        {
            if (doubleText != "N/A" && DateTimeStringParser.TryParseResolvedDate(doubleText, DateTimeFormat.USA_DATE, out TimeOffsetValue baseValue))
            {
                result = baseValue.DateTime;
                return true;
            }
        }
        result = default;
        return false;
    }

    /// <summary>
    /// Unlike TryParseDecimal, a conversion failure is not caught here: the converter's result is
    /// unboxed to long, and any exception from it or from the cast reaches the caller.
    /// </summary>
    private static bool TryParseLong(IReadOnlyDictionary<string, string> metrics, string key, out long result)
    {
        ShortNumberTypeConverter removeDigiGroupSeparatorConverter = new ShortNumberTypeConverter(@"N/A");

        if (metrics.TryGetValue(key, out string doubleText))
        {
            if (doubleText != "N/A")
            {
                result = (long)removeDigiGroupSeparatorConverter.ConvertFromString(doubleText);
                return true;
            }
        };

        result = 0;
        return false;
    }

    /// <summary>
    /// Strips every percent sign, then parses with decimal.TryParse under the current culture;
    /// under en-US, "1,234.5%" becomes 1234.5. A missing key, "N/A" or unparsable text returns
    /// false with result 0.
    /// </summary>
    private static bool TryParseDecimal(IReadOnlyDictionary<string, string> metrics, string key, out decimal result)
    {
        if (metrics.TryGetValue(key, out string doubleText))
        {
            if (doubleText != "N/A")
            {
                doubleText = Regex.Replace(doubleText, @"\%", string.Empty);

                if (decimal.TryParse(doubleText, out result))
                {
                    return true;
                }
            }
        };

        result = default;
        return false;
    }

    /// <summary>
    /// The OpenScraping config selects JavaScript script tags and cuts the root.App.main assignment
    /// out by regex: "root.App.main = {a:1};" leaves " {a:1}", which is then read as JSON. The
    /// extracted metricLogs are walked for children entries that carry both a subTitle and a value.
    /// </summary>
    private static IReadOnlyDictionary<string, string> GetStockMetricsFromRawData(string downloadedHtml)
    {
        StructuredDataExtractor extractor = new StructuredDataExtractor(
            StructuredDataConfig.ParseJsonString(@"{
    metricLogs: {
        _selector: 'script[type=""text/javascript""]',
        data: [{
            _follow: streamStr,
            _transform: streamStr | regex_replace({_look_for: '/root.App.main =(.*)};/', _replace_with: '$1}'}) | read_as_json,
            streams: [{
                _follow: data.context.dispatcher.stores.QuoteSummaryStore.calendarEvents.earnings.earningsChart.quarterly,
                date: [{
                    _follow: date,
                    _transform: get_index(0)
                }],
                revenue: [{
                    _follow: revenue,
                }],
                earnings: [{
                    _follow: earnings
                }]
            }],
            timeseries: [{
                _follow: data.context.dispatcher.stores.QuoteTimeSeriesStore.timeSeries,
                netIncome: [{
                    _follow: annualNetIncome[*],
                    value: [{
                        _follow: reportedValue.raw
                    }]
                }],
                cashFlow: [{
                    _follow: annualEndCashPosition[*],
                    value: [{
                        _follow: reportedValue.raw,
                    }]
                }],
                capitalExpenditures: [{
                    _follow: annualCapitalExpenditures[*],
                    value: [{
                        _follow: reportedValue.raw,
                    }]
                }],
                _order: ['_order_by_index']
            }]
        }]
    }
}"));

        JContainer match = extractor.Extract(downloadedHtml);
        Dictionary<string, string> metrics = new Dictionary<string, string>();

        // Without a metricLogs node the map stays empty, so every later TryParse lookup returns
        // false.
        JToken metricLogs = match["metricLogs"];
        if (metricLogs != null)
        {
            foreach (JToken metricLog in metricLogs.Children())
            {
                JToken children = metricLog["children"];
                if (children != null)
                {
                    foreach (JToken item in children.Children())
                    {
                        JToken subTitle = item["subTitle"];
                        JToken value = item["value"];
                        if (subTitle != null && value != null)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same trimmed subTitle make the whole extraction
                            // fail.
                            metrics.Add(subTitle.ToString().Trim(), value.ToString().Trim());
                        }
                    }
                }
            }
        }

        return metrics;
    }

    /// <summary>
    /// Returns the exception from the send if there was one, or the shared empty Optional
    /// otherwise; both callers in this class discard the result.
    /// </summary>
    private static Optional<Exception> SendAMessage(string messageSubject)
    {
        // Holding the lock makes the check and the increment of _sendMailTryCount atomic, and it
        // also holds during the send itself, so concurrent callers wait for each mail to finish.
        lock (_lockObject)
        {
            // At most 3 mails per process lifetime. A failed send still uses up one of the three.
            // No recipient set in the data feed settings: nothing is sent.
            if (_sendMailTryCount < 3 && !string.IsNullOrEmpty(AppSettingsStore.Instance.DeveloperDataFeedSettings.DiagnosticMailRecipient))
            {
                _sendMailTryCount++;

                // The parameter named messageSubject becomes the body text; the subject line is
                // fixed and built from Name.
                string emailSubject = "Another message from " + Name + " to PortfolioManager developer.";
                // A null sender setting is replaced by an empty string instead of being passed on.
                var from = new MailboxAddress(string.Empty, AppSettingsStore.Instance.DeveloperDataFeedSettings.DiagnosticMailSender ?? string.Empty);
                var to = new MailboxAddress(string.Empty, AppSettingsStore.Instance.DeveloperDataFeedSettings.DiagnosticMailRecipient);

                var message = new MimeMessage();
                var bodyBuilder = new BodyBuilder();
                message.From.Add(from);
                message.To.Add(to);
                message.Subject = emailSubject;
                bodyBuilder.TextBody = messageSubject;
                message.Body = bodyBuilder.ToMessageBody();

                return SendMessage(message);
            }
            else
            {
                return (Optional<Exception>)OptionFactory.GetSharedInstance();
            }
        }
    }

    /// <summary>
    /// Connects to a fixed SMTP host on port 25 with useSsl false, removes XOAUTH2 from the offered
    /// mechanisms, then sends and disconnects. Any exception from connect through disconnect is
    /// returned instead of thrown, and the using block disposes the client either way.
    /// </summary>
    private static Optional<Exception> SendMessage(MimeMessage message)
    {
        using (var client = new MailKit.Net.Smtp.SmtpClient())
        {
            try
            {
                client.Connect("smtp.gmail.com", 25, false);
                client.AuthenticationMechanisms.Remove("XOAUTH2");
                client.Send(message);
                client.Disconnect(true);
                return (Optional<Exception>)OptionFactory.GetSharedInstance();
            }
            catch (Exception exception)
            {
                return exception;
            }
        }
    }
}

/*
 * Fetches end-of-day price bars for one security. A market chosen in the plugin settings supplies
 * a ticker template; GetQuotes formats the symbol with it, binds that into the URI template and
 * base address, downloads JSON and maps each price bar to an EndOfDayQuote. GetSettings registers
 * the market selector, whose setter stores the choice in _market, so a market has to be set before
 * GetQuotes runs.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json;
using PortfolioManager.Core.Quote;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Plugin.MsnMoney;

public sealed class MsnMoneyMarketFeed : EndOfDayDataFeedBase
{
    private readonly UriTemplate _uriTemplate;
    private readonly Uri _baseUrl;
    private readonly ProxyWebClient _webClientImpl;

    /// <summary>
    /// Selected market, null until the settings setter runs; GetQuotes reads its
    /// TickerSymbolTemplate.
    /// </summary>
    private MsnMoneyMarket _market;

    public MsnMoneyMarketFeed()
    {
        _webClientImpl = new ProxyWebClient();
        _uriTemplate = new UriTemplate(ResourceStrings.Lookup(-467408319));
        _baseUrl = new Uri(ResourceStrings.Lookup(-467408325));
    }

    public static string ID { get; } = ResourceStrings.Lookup(-467407916);
    public static string Name { get; } = ResourceStrings.Lookup(-467407997);
    public static string Version { get; } = ResourceStrings.Lookup(-467403260);
    public static string Author { get; } = "PortfolioManager Plugin";
    public static bool IsRetired { get; } = false;
    public static string RequestMonitorId { get; } = ResourceStrings.Lookup(-467407960);
    public static IDataFeedSettings GetSettings()
    {
        var builder = new DataFeedSettingsWrapper<MsnMoneyMarketFeed>(ExpressionMode.Simple);
        builder.CommonSettings.ThrottleRequests = true;
        // Together with the next line, this allows at most 2 requests in each 1-second window.
        builder.CommonSettings.MaximumNumberOfRequests = 2;
        builder.CommonSettings.ThrottleTimeSpanInSeconds = 1;

        var settings = builder.GetSimpleSettings();
        // Lists every catalog market, defaults to the first, uses MarketName for both display and
        // value, and returns a message when no market is selected.
        settings.AddSelectItemSetting<MsnMoneyMarket>("Market", "Market",
                           "Get theTicker Symbols from web portal.",
                           x => x.GetMarket(),
                           (x, t) => x.SetMsnMoenyMarket(t),
                           MsnMoneyMarketCatalog.GetMarkets(),
                           CollectionHelpers.FirstOrDefaultArray(MsnMoneyMarketCatalog.GetMarkets()),
                           x => x.MarketName,
                           x => x.MarketName,
                           (obj, dataFeedSettings) =>
                           {
                               return obj == null ? new OptionalString("Enter Server-Address in Portfolio Options.") : OptionalString.CreateEmpty();
                           });
        return builder;
    }
    public MsnMoneyMarket GetMarket()
    {
        return _market; 
    }

    private void SetMsnMoenyMarket(MsnMoneyMarket value)
    {
        _market = value;
    }

    public override IEndOfDayQuote[] GetQuotes(SymbolBase security, Optional<IEndOfDayQuote> progress, DateTime @from, DateTime to)
    {
        var query = new NameValueCollection();
        // The symbol fills placeholder {0}, so a template "{0}.X" turns "ABC" into "ABC.X".
        query.Add("symbol", string.Format(GetMarket().TickerSymbolTemplate, security.Symbol));
        var requestUri = _uriTemplate.BindByName(_baseUrl, query);
        
        var json = _webClientImpl.DownloadString(requestUri);
        var parsedJson = JsonConvert.DeserializeObject<ChartContainer[]>(json);
        // Only the first chart container is used, and an empty array leaves the result empty.
        var timeAndSales = parsedJson.FirstOrDefault();
        var quotes = new ResultList<IEndOfDayQuote>();
        
        if (timeAndSales != null)
        {
            var isFirstQuote = true;
            // Bar times are built as minute offsets from this fixed date.
            var exchangeStartTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

            foreach (PriceBar item in timeAndSales.Chart.EndOfDayQuotes)
            {
                DateTime time;
                // The first bar's TradeCount moves the base itself, and later bars add their own
                // TradeCount to that moved base, so a first value of 570 gives 09:30 and a later
                // value of 5 gives 09:35.
                if (isFirstQuote)
                {
                    exchangeStartTime = exchangeStartTime.Add(TimeSpan.FromMinutes(item.TradeCount));
                    time = exchangeStartTime;
                    isFirstQuote = false;
                }
                else
                {
                    time = exchangeStartTime.Add(TimeSpan.FromMinutes(item.TradeCount));
                }

                // Arguments go close, open, high, low, volume; the other numeric fields are zero
                // and each quote is marked New.
                var quote = new EndOfDayQuote(item.Close, item.Open, item.High, item.Low, item.Volume, 0.0, time,  0.0, 0.0, QuoteStatus.New);
                quotes.Add(quote);
            }
        }

        return quotes.ToArray();
    }
}

using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using PortfolioManager.Core.Quote;
using System.Collections.Generic;
using System.Collections.Specialized;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Plugin.Yahoo;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooTick;

public sealed class YahooFinanceDataFeed : TickDataFeedBase
{
	private readonly UriTemplate downloadTickQuoteTemplate;

	private readonly Uri yahooFinanceQuoteUri = new Uri("https://query1.finance.yahoo.com/v7/finance/quote");

	private readonly ProxyWebClient webClient;

	private YahooFinanceMarket selectedExchange = null;


	public YahooFinanceDataFeed()
	{
		this.webClient = new ProxyWebClient();
		this.downloadTickQuoteTemplate = new UriTemplate("?symbols={symbol}");
	}

	public static String ID => "65D9AE8B-0446-458A-B107-E7042C686D9C";

	public static String Name => "Yahoo Finance";

	public static String Version => "1.8.7737.12549";

	public static String Author => "Capitalist Software";

	public static bool IsRetired => false;

	public static String RequestMonitorId => "YahooFinance";

	public static PortfolioManager.DataFeed.Core.Plugin.Setting.IDataFeedSettings GetSettings()
	{
		DataFeedSettingsWrapper<YahooFinanceDataFeed> s = new DataFeedSettingsWrapper<YahooFinanceDataFeed>(ExpressionMode.Simple);

		s.CommonSettings.ThrottleRequests = true;
		s.CommonSettings.MaximumNumberOfRequests = 2;
		s.CommonSettings.ThrottleTimeSpanInSeconds = 1;

		// Selected Market
		SettingsRegistry<YahooFinanceDataFeed> settings = s.GetSimpleSettings();
		settings.AddSelectItemSetting<YahooFinanceMarket>("Market", "MarketSelected", "Market",
			(YahooFinanceDataFeed df) => df.GetMarket(),
			(YahooFinanceDataFeed df, YahooFinanceMarket market) => df.SetMarket(market),
			YahooFinanceMarketRegistry.GetYahooMarkets(),
			CollectionHelpers.FirstOrDefaultArray<YahooFinanceMarket>(YahooFinanceMarketRegistry.GetYahooMarkets()),
			market => market.MarketName,
			market => market.MarketName,
			(YahooFinanceMarket market, IReadOnlyDictionary<string, object> markets) => market == null ? new OptionalString("Error Message") : OptionalString.CreateEmpty());

		return s;
	}

	public YahooFinanceMarket GetMarket()
	{
		return this.selectedExchange;
	}

	private void SetMarket(YahooFinanceMarket value)
	{
		this.selectedExchange = value;
	}

	public override IQuoteSnapshot[] GetTicks(SymbolBase tickerBaseObject, Optional<IQuoteSnapshot> tick, DateTime startdate, DateTime enddate)
	{
		NameValueCollection nameValueCollection = new NameValueCollection();
		nameValueCollection.Add("symbol", tickerBaseObject.Symbol + this.GetMarket().TickerSymbolSuffix);

		Uri downloadTickQuoteUri = this.downloadTickQuoteTemplate.BindByName(this.yahooFinanceQuoteUri, nameValueCollection);
		JToken quoteResponseToken = JObject.Parse(this.webClient.DownloadString(downloadTickQuoteUri)).GetValue("quoteResponse");
		if (quoteResponseToken == null) { throw new DataFeedException("Yahoo returned an unexpected response."); }
		var messageResult = quoteResponseToken.ToObject<YahooQuoteResponse>();

		ResultList<IQuoteSnapshot> tickQuoteDataSortedList = new ResultList<IQuoteSnapshot>();
		if (messageResult.Error == null)
		{
			YahooData tick1 = messageResult.YahooData.First();
			DateTime tickTime = (MarketInfo.HasValue() ? TimeZoneInfo.ConvertTimeFromUtc(tick1.RegularMarketTime, MarketInfo.Value.TimeZoneInfo) : tick1.RegularMarketTime);

			if (!tick.HasValue() || tick1.RegularMarketTime != tick.Value.DateTime)
			{
				IQuoteSnapshot data = new TickQuote(tick1.RegularMarketPrice, 0D, tick1.Bid, tick1.BidSize, tick1.Ask, tick1.AskSize, tick1.RegularMarketVolume, tickTime, 0D, 0D, QuoteStatus.New);
				tickQuoteDataSortedList.Add(data);
			}
		}
		else { throw new Exception(messageResult.Error); }

		return tickQuoteDataSortedList.ToArray();

	}
}

using PortfolioManager.Core;

/// <summary>
/// Reports which quote type applies and whether quotes are delayed or realtime.
/// </summary>
public interface IQuoteTypeProvider {
	TickerQuotesType GetQuotesType();

	bool IsDelayed();
	bool IsRealtime();

	/// <summary>
	/// Whether conversion rates are refreshed for the transaction date when they are created.
	/// </summary>
	bool AlwaysUpdateConversionRates();

	/// <summary>
	/// Whether built trades take their current price from the quote cache.
	/// </summary>
	bool ShouldUpdateTradePrices();
}

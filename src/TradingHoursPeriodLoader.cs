/// <summary>
/// Adds no members; behaviour comes entirely from the base list.
/// </summary>
public sealed class TradingHoursPeriodLoader : FilterableBusinessModelList<MarketTradingHoursPeriodModel>
{
}

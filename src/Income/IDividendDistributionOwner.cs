/// <summary>
/// The dividend distributions window: it is told when payouts and the open trades a dividend is
/// paid on are added or removed. It is the view of the dividend's payout editor (ReportTitleItem),
/// whose view contract is FundamentalDataEntry.
/// </summary>
public interface IDividendDistributionOwner : FundamentalDataEntry
{
}

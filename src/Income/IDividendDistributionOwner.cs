/// <summary>
/// The dividend distributions window: it is told when payouts and the open trades a dividend is
/// paid on are added or removed.
/// </summary>
public interface IDividendDistributionOwner : IPayoutObserver
{
}

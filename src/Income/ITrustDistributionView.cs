/// <summary>
/// The trust distribution payouts window: it is told when payouts and the open trades the
/// distribution is paid on are added or removed.
/// </summary>
public interface ITrustDistributionView : IPayoutObserver
{
}

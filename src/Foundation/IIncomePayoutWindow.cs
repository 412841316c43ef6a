/// <summary>
/// A window whose editor follows the payouts and open trades of the session (the payout editors
/// are built over it).
/// </summary>
public interface IIncomePayoutWindow : IPayoutObserver
{
}

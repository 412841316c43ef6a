/// <summary>
/// The payout window opened on a stored payout, as its payout view model sees it.
/// </summary>
public interface ReportContext : IPayoutEditorHost
{
}

/// <summary>
/// The new-payout window as its payout view model sees it.
/// </summary>
public interface INewPayoutView : IPayoutEditorHost, IReferenceDataListener
{
}

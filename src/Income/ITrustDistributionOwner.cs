/// <summary>
/// The trust distribution wizard window as its page model sees it: the wizard checks page one
/// only while the window's sort index is zero.
/// </summary>
public interface ITrustDistributionOwner : ISortOrderProvider
{
}

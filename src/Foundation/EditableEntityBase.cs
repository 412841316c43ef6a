/// <summary>
/// A window that edits a trade expense; the expense editor refreshes it.
/// </summary>
public interface EditableEntityBase : IReferenceDataListener
{
}

/// <summary>
/// The window of the report title editor, which follows the session's payouts and open trades.
/// </summary>
public interface FundamentalDataEntry : IPayoutObserver
{
}

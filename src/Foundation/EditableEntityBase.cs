/// <summary>
/// A window that edits a trade expense; the expense editor refreshes it.
/// </summary>
public interface EditableEntityBase : IReferenceDataListener
{
    /// <summary>
    /// Where the expense editor shows its validation errors: the window's own dialog service.
    /// </summary>
    IMessageDialogService GetOwner() => GetDialogService();
}

/// <summary>
/// The window of the report title editor, which follows the session's payouts and open trades.
/// </summary>
public interface FundamentalDataEntry : IPayoutObserver
{
}

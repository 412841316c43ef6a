/// <summary>
/// Host of a payout editor.
/// </summary>
public interface IViewHost5 : IReferenceDataListener
{
    /// <summary>
    /// A view host closes itself when refreshed, so closing goes through Refresh.
    /// </summary>
    void CloseWindow() => Refresh();

    IMessageDialogService GetWindow() => GetDialogService();
}

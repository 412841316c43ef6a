/// <summary>
/// Host of the annual tax statement (trust batch) editor.
/// </summary>
public interface IFrameworkHost : IReferenceDataListener
{
    IMessageDialogService GetMessageService() => GetDialogService();

    /// <summary>
    /// A view host closes itself when refreshed.
    /// </summary>
    void RequestClose() => Refresh();
}

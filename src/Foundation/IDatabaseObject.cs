/// <summary>
/// A window that edits a database object: the editor closes it when done and reports validation
/// errors through its message service.
/// </summary>
public interface IDatabaseObject : IReferenceDataListener
{
    void Close();

    IMessageDialogService GetMessageService();
}

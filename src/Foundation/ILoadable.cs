/// <summary>
/// A window that edits a loaded record: the editor closes it once saved, and shows validation
/// errors over it.
/// </summary>
public interface ILoadable : IReferenceDataListener
{
    void Close();

    IMessageDialogService GetOwnerWindow();
}

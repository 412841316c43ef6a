/// <summary>
/// The ticker manager's MetaStock import dialog as its presenter sees it: it closes when the
/// presenter is done and shows validation errors over itself.
/// </summary>
public interface ImportTickersFromMetastockDataDirectory : IReferenceDataListener
{
    void Close();

    IMessageDialogService GetOwnerWindow();
}

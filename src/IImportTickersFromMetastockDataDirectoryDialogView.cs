/// <summary>
/// The dialog in which the user picks a MetaStock data directory (and market) to add a watch
/// list's symbols from; its presenter closes it when done and shows errors through its window.
/// </summary>
public interface IImportTickersFromMetastockDataDirectoryDialogView : IReferenceDataListener
{
    void CloseDialog();

    IMessageDialogService GetWindow();
}

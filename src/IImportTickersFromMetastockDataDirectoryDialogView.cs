/// <summary>
/// The dialog that asks for a MetaStock data folder (and whether to take its subfolders) before
/// tickers are imported from it: the view model closes it and shows its validation errors over it.
/// </summary>
public interface IImportTickersFromMetastockDataDirectoryDialogView : IReferenceDataListener, IView
{
    void CloseDialog();

    IMessageDialogService GetWindow();
}

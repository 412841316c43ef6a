using System.Windows.Input;

/// <summary>
/// View host that exposes its dispatcher, a dialog service, refresh and cursor control.
/// </summary>
public interface IView {
    System.Windows.Threading.Dispatcher Dispatcher { get; }
    IMessageDialogService GetDialogService();
    // The presenters ask for the same service under this name.
    IMessageDialogService GetMessageDialogService() => GetDialogService();
    void Refresh();
    void SetCursor(Cursor cursor);
}

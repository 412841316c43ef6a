using System.Windows.Input;

/// <summary>
/// View host that exposes its dispatcher, a dialog service, refresh and cursor control.
/// </summary>
public interface IViewHost2 {
    System.Windows.Threading.Dispatcher Dispatcher { get; }
    IMessageDialogService GetDialogService();
    void Refresh();
    void SetCursor(Cursor cursor);
}

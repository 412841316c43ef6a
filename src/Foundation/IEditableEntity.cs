/// <summary>
/// A window that edits a currency; the editor refreshes it and shows validation errors over the
/// control it names (by default the window's own dialog service).
/// </summary>
public interface IEditableEntity : IView
{
    IMessageDialogService ValidationErrorHandlerControl() => GetDialogService();
}

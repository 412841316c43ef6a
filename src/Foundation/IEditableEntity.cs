/// <summary>
/// A window that edits a currency; the editor refreshes it and shows validation errors over the
/// control it names.
/// </summary>
public interface IEditableEntity : IViewHost2
{
    IMessageDialogService ValidationErrorHandlerControl();
}

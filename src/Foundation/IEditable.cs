/// <summary>
/// A window that edits a trading note: it gives the note's text as its display name and shows
/// validation errors over itself.
/// </summary>
public interface IEditable : INamedItem
{
    IMessageDialogService GetOwnerWindow();
}

/// <summary>
/// Host of the currency conversion map editor.
/// </summary>
public interface ViewContext : IEditorView
{
}

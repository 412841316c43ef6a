/// <summary>
/// Host of a portfolio object editor: closed after save or cancel, and owner of the validation
/// error dialogs.
/// </summary>
public interface IEditorView : IReferenceDataListener
{
    void Close();
}

/// <summary>
/// Host of a testing data set editor.
/// </summary>
public interface IEditorBase : IReferenceDataListener
{
    /// <summary>
    /// The testing data set editors close their window after a save or a cancel.
    /// </summary>
    void Close();
}

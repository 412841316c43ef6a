/// <summary>
/// Host of a testing data set editor.
/// </summary>
public interface IEditorBase : IReferenceDataListener
{
}

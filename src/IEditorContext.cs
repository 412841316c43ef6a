/// <summary>
/// Host of the trust distribution editor.
/// </summary>
public interface IEditorContext : ISortOrderProvider, IReferenceDataListener
{
}

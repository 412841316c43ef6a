/// <summary>
/// Modal window that edits one custom grid column.
/// </summary>
public interface IModalView : IReferenceDataListener
{
}

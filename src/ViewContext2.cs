/// <summary>
/// Host of the open trade editor.
/// </summary>
public interface ViewContext2 : IReferenceDataListener
{
    void Close();
}

/// <summary>
/// Host of the open trade editor.
/// </summary>
public interface IOpenTradeEditView : IReferenceDataListener
{
    void Close();
}

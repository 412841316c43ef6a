/// <summary>
/// Host of an alert editor: closed after save or cancel, and owner of the validation error
/// dialogs.
/// </summary>
public interface IViewComponent : IReferenceDataListener
{
    void Close();
}

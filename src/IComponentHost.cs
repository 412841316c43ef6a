/// <summary>
/// Host of an edit page: the page closes it after save or cancel and shows validation errors
/// through its dialog service.
/// </summary>
public interface IComponentHost : IReferenceDataListener
{
    void Close();
}

/// <summary>
/// Parameter editor host: the parameter view models close it through Refresh and show validation
/// errors through its dialog service.
/// </summary>
public interface IParameterEditorHost : IReferenceDataListener
{
}

/// <summary>
/// Host of the annual tax statement (trust batch) editor.
/// </summary>
public interface IFrameworkHost : IReferenceDataListener
{
}

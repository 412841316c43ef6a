/// <summary>
/// Host of a trade expense window.
/// </summary>
public interface IBusyHost : IReferenceDataListener
{
}

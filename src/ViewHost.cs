/// <summary>
/// Host of the dividend list wizard: the dividend edit window, which the wizard asks for its
/// ordinal as it asks the new-dividend window.
/// </summary>
public interface ViewHost : IOrdinalProvider, IReferenceDataListener
{
}

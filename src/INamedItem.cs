/// <summary>
/// View and reference-data listener that supplies a display name.
/// </summary>
public interface INamedItem : IReferenceDataListener, IView
{
    string GetDisplayName();
}

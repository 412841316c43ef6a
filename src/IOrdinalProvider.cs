/// <summary>
/// View and reference-data listener that supplies an ordinal number.
/// </summary>
public interface IOrdinalProvider : IReferenceDataListener, IView
{
    int GetOrdinal();
}

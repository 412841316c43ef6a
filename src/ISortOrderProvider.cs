/// <summary>
/// View and reference-data listener that supplies a sort index.
/// </summary>
public interface ISortOrderProvider : IReferenceDataListener, IView
{
    int GetSortIndex();
}

/// <summary>
/// Supplies a sort index used for ordering.
/// </summary>
public interface ISortOrderProvider : IReferenceDataListener, IViewHost2
{
    int GetSortIndex();
}

/// <summary>
/// Reference-data view that reports a record count as an int.
/// </summary>
public interface IRecordCounter : IReferenceDataListener, IView {
    int GetRecordCount();
}

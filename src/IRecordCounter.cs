/// <summary>
/// Listener that can report how many records it holds.
/// </summary>
public interface IRecordCounter : IReferenceDataListener, IViewHost2 {
    int GetRecordCount();
}

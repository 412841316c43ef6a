/// <summary>
/// Window that creates a trade group union.
/// </summary>
public interface IViewContract : IReferenceDataListener
{
}

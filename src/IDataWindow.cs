/// <summary>
/// Window from which a testing data set is picked.
/// </summary>
public interface IDataWindow : IReferenceDataListener
{
}

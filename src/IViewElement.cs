/// <summary>
/// Picker window for output fields.
/// </summary>
public interface IViewElement : IReferenceDataListener
{
}

/// <summary>
/// Host of the quantity and cost-basis adjustment dialog.
/// </summary>
public interface IWindowDialog : IReferenceDataListener
{
}

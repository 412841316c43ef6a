/// <summary>
/// Dialog that edits one column or output field.
/// </summary>
public interface IDialogView : IReferenceDataListener
{
}

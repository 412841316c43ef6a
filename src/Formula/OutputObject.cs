/// <summary>
/// The output field picker window as its editor (OutputFieldFormulaEditor) sees it; the picker
/// implements it through IViewElement.
/// </summary>
public interface OutputObject : IReferenceDataListener
{
}

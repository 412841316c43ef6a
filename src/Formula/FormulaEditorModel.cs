/// <summary>
/// The window that makes a new formula (FormulaEditorPage's view).
/// </summary>
public interface FormulaEditorModel : IFormulaWindow
{
}

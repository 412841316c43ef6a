/// <summary>
/// Formula editor window as seen by the formula editor view model (FormulaEditorPage names the
/// same contract FormulaEditorModel).
/// </summary>
public interface IWindowPart : FormulaEditorModel
{
}

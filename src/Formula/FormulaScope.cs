/// <summary>
/// The window that edits one existing parameter of a formula (FormulaParameterBinder's view).
/// </summary>
public interface FormulaScope : IParameterEditorHost
{
}

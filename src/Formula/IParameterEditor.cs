/// <summary>
/// The window that makes a new parameter of a formula (ParameterObjectViewModel's view).
/// </summary>
public interface IParameterEditor : IParameterEditorHost
{
}

/// <summary>
/// A formula editing window (the formula editor is built over it).
/// </summary>
public interface IFormulaEditWindow : IFormulaWindow
{
}

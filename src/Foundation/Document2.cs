/// <summary>
/// A formula editing window (the formula editor is built over it).
/// </summary>
public interface Document2 : IFormulaWindow
{
}

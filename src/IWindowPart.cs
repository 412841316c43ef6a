/// <summary>
/// Formula editor window as seen by the formula editor view model.
/// </summary>
public interface IWindowPart : IFormulaWindow
{
}

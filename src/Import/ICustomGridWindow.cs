/// <summary>
/// The custom grids window, which hands itself to its CustomGridView model as that model's view.
/// </summary>
public interface ICustomGridWindow : ICustomGridView
{
}

/// <summary>
/// The view of the custom grids manager: it is told when columns are added or changed.
/// </summary>
public interface ICustomGridView : ICustomGridColumnObserver
{
}

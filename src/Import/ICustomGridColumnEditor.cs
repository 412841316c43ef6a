/// <summary>
/// The custom grid column edit window, which hands itself to its CustomGridColumnsViewModel as
/// that model's view.
/// </summary>
public interface ICustomGridColumnEditor : ICustomGridColumnsView
{
}

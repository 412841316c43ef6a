/// <summary>
/// Host of an edit page that lives in its own window.
/// </summary>
public interface IWindowView : IComponentHost
{
}

/// <summary>
/// Host of the new trade group page.
/// </summary>
public interface IViewHost : IComponentHost
{
}

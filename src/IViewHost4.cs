/// <summary>
/// Host of the account transaction editor.
/// </summary>
public interface IViewHost4 : ILoadable
{
}

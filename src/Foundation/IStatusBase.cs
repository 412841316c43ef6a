/// <summary>
/// The window that lists the status messages.
/// </summary>
public interface IStatusBase : IView
{
}

/// <summary>
/// A view whose data context is a presenter bound to it; the presenter reaches it through the
/// dispatcher host.
/// </summary>
public interface IBindableView : IDispatcherHost
{
}

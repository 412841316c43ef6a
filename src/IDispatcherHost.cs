/// <summary>
/// Host that gives presenters its dispatcher and lets them close it, without a reference to the
/// window type.
/// </summary>
public interface IDispatcherHost
{
    System.Windows.Threading.Dispatcher Dispatcher { get; }
    void CloseWindow();
}

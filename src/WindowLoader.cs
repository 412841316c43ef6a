/*
 * Shows a factory-built window behind a splash screen and closes the splash once the window has
 * loaded or failed to show. The OnStartup and OnExit overrides route to TryLoadWindowLogged and
 * TryLoadWindow, which go through TryShowWindow and TryShowDialog respectively.
 */
using System;
using System.Windows;
using System.Windows.Threading;

public sealed class WindowLoader<T> : SplashScreenHost where T : Window
{
    private readonly Func<T> _windowFactory;

    public WindowLoader(Func<T> windowFactory)
    {
        _windowFactory = windowFactory;
    }

    public bool TryLoadWindowLogged(out T window, Window owner)
    {
        // Calls the base member directly, since OnStartup here calls back into this method and
        // would recurse.
        base.OnStartup(owner);
        SetLoadingMessage(ResourceStrings.Lookup(-467544744));

        if (DialogLauncher.TryShowWindow<T>(() => CreateWindow(), out window, owner))
        {
            return true;
        }

        ScheduleClose();
        return false;
    }

    public override void OnStartup(Window owner = null)
    {
        TryLoadWindowLogged(out _, owner);
    }

    public bool TryLoadWindow(out T window, Window owner)
    {
        base.OnExit(owner);

        if (DialogLauncher.TryShowDialog<T>(CreateWindow, out window, owner))
        {
            return true;
        }

        ScheduleClose();
        return false;
    }

    public override void OnExit(Window owner = null)
    {
        TryLoadWindow(out _, owner);
    }

    private T CreateWindow()
    {
        var window = _windowFactory.Invoke();
        window.Loaded += OnWindowLoaded;
        return window;
    }

    private void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
        var window = (Window)sender;
        // Queued at ContextIdle so the splash closes after higher-priority dispatcher work; the
        // handler then detaches so it runs once per window.
        window.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(CloseSplash));
        window.Loaded -= OnWindowLoaded;
    }

    private void CloseSplash()
    {
        ScheduleClose();
    }
}

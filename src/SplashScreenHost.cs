/*
 * Shows a loading window on its own STA thread, with its own dispatcher, while the caller's thread
 * runs queued startup work. The thread is built in the constructor but started only by OnStartup
 * or OnExit. Both block until the window's Loaded event sets the wait handle. After that, messages
 * and close requests are posted to the window's dispatcher.
 */
using DevExpress.Xpf.Core;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Views;

public class SplashScreenHost : IDisposable
{
    private bool _IsDisposed;
    private readonly Thread _Thread;
    private LoadingView _Window;
    private readonly Dispatcher _Dispatcher;
    private readonly ResultList<Action<Action<string>>> _Actions;
    private RoutedEventHandler _StopButtonClickedHandler;

    private readonly ManualResetEventSlim _Wait;

    public SplashScreenHost()
    {
        _Dispatcher = Dispatcher.CurrentDispatcher;
        // Runs on the new thread. The stop handler is read here, so SetStopHandler must be called
        // before the thread starts for the button to appear.
        _Thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(
                new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher)
            );
            _Window = new LoadingView();
            _Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _Window.Loaded += (_, __) => WindowLoaded();
            // Closing the window shuts down this thread's dispatcher, which ends Dispatcher.Run
            // and so the thread.
            _Window.Closed += (_, __) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
            if (_StopButtonClickedHandler != null)
            {
                _Window.StopButtonVisibility = Visibility.Visible;
                _Window.AttachStopClick(_StopButtonClickedHandler);
            }
            else
                _Window.StopButtonVisibility = Visibility.Collapsed;
            _Window.Show();
            Dispatcher.Run();
        });

        // WPF windows need an STA thread, and as a background thread it does not keep the process
        // alive.
        _Thread.SetApartmentState(ApartmentState.STA);
        _Thread.IsBackground = true;

        _Wait = new ManualResetEventSlim();

        _Actions = new ResultList<Action<Action<string>>>();
    }

    public void Enqueue(Action<Action<string>> action)
    {
        EnsureNotDisposed();
        _Actions.Add(action);
    }

    public virtual void OnStartup(Window parent)
    {
        EnsureNotDisposed();
        _Wait.Reset();
        _Thread.Start();
        _Wait.Wait();
        // Actions run in order on the calling thread. Each starts with a blank message and is
        // given SetLoadingMessage to report progress.
        foreach (var action in _Actions)
        {
            SetLoadingMessage(string.Empty);
            action(SetLoadingMessage);
        }
    }

    public virtual void OnExit(Window parent)
    {
        EnsureNotDisposed();
		// If the thread has already been started, only a close is scheduled. Otherwise the window
		// is shown and this call waits until it has loaded.
		if ((_Thread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
		{
			ScheduleClose();
			return;
		}
		_Wait.Reset(); ;
		_Thread.Start();
		_Wait.Wait();
    }

    public void ScheduleClose()
    {
        EnsureNotDisposed();
        _Window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => _Window.Close()));
    }

    public void SetLoadingMessage(string loadingMessage)
    {
        EnsureNotDisposed();
        _Window.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() => _Window.LoadingMessage = loadingMessage));
    }

    public void SetStopHandler(RoutedEventHandler handler)
    {
        _StopButtonClickedHandler = handler;
    }

    protected virtual void EnsureNotDisposed()
    {
        if (_IsDisposed)
            throw new ObjectDisposedException(GetType().FullName);
    }

    #region IDisposable
    public void Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void DisposeCore(bool disposing)
    {
        if (!_IsDisposed)
        {
            if (disposing)
            {
				_Wait.Dispose();
            }
            _IsDisposed = true;
        }
    }
    #endregion

    private void WindowLoaded()
    {
		_Wait.Set();
    }
}

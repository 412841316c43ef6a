// Stand-in for DevExpress.Xpf.Core.DXSplashScreen and ISplashScreen: the program shows its own
// SplashScreenWindow (a Window implementing ISplashScreen) while it starts, then closes it.
// The splash window runs on its own STA thread so it keeps painting while start-up work blocks
// the main thread.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Xpf.Core
{
    /// <summary>What a splash window offers to the code that shows it.</summary>
    public interface ISplashScreen
    {
        void Progress(double value);

        void CloseSplashScreen();

        void SetProgressState(bool isIndeterminate);
    }

    public static class DXSplashScreen
    {
        private static readonly object Sync = new object();
        private static Window _window;
        private static Dispatcher _dispatcher;

        /// <summary>True from Show until the splash window has been asked to close.</summary>
        public static bool IsActive
        {
            get
            {
                lock (Sync)
                {
                    return _window != null;
                }
            }
        }

        public static void Show<T>() where T : Window, new()
        {
            Show<T>(WindowStartupLocation.CenterScreen);
        }

        /// <summary>
        /// Creates a T on a new STA thread, shows it there and returns once it is shown. A splash
        /// screen that is already showing is left as it is.
        /// </summary>
        public static void Show<T>(WindowStartupLocation startupLocation) where T : Window, new()
        {
            lock (Sync)
            {
                if (_window != null)
                {
                    return;
                }
            }

            Exception failure = null;
            using (var shown = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        var window = new T { WindowStartupLocation = startupLocation };
                        // Closing the window ends this thread's dispatcher loop and so the thread.
                        window.Closed += (sender, args) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                        window.Show();
                        lock (Sync)
                        {
                            _window = window;
                            _dispatcher = Dispatcher.CurrentDispatcher;
                        }
                    }
                    catch (Exception e)
                    {
                        failure = e;
                        return;
                    }
                    finally
                    {
                        shown.Set();
                    }
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.Wait();
            }
            if (failure != null)
            {
                // The window could not be made or shown: the caller sees the same error.
                throw new InvalidOperationException("The splash screen could not be shown.", failure);
            }
        }

        /// <summary>Reports progress to the splash window, if it is an ISplashScreen.</summary>
        public static void Progress(double value)
        {
            Invoke(window => (window as ISplashScreen)?.Progress(value));
        }

        public static void SetState(bool isIndeterminate)
        {
            Invoke(window => (window as ISplashScreen)?.SetProgressState(isIndeterminate));
        }

        /// <summary>
        /// Closes the splash window: an ISplashScreen closes itself (it may fade out first), any
        /// other window is closed at once.
        /// </summary>
        public static void Close()
        {
            Window window;
            Dispatcher dispatcher;
            lock (Sync)
            {
                window = _window;
                dispatcher = _dispatcher;
                _window = null;
                _dispatcher = null;
            }
            if (window == null)
            {
                return;
            }
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (window is ISplashScreen splash)
                {
                    splash.CloseSplashScreen();
                }
                else
                {
                    window.Close();
                }
            }));
        }

        private static void Invoke(Action<Window> action)
        {
            Window window;
            Dispatcher dispatcher;
            lock (Sync)
            {
                window = _window;
                dispatcher = _dispatcher;
            }
            if (window != null)
            {
                dispatcher.BeginInvoke(action, window);
            }
        }
    }
}

using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Base for DevExpress windows that logs creation, load, close and unload under the concrete
    /// class name and clamps the window to the work area on load.
    /// </summary>
    public abstract class LoggedDxWindow : DXWindow, IView
    {
        private readonly String ClassName;
        private readonly ILogSink LogWriter;
        private readonly IMessageDialogService DialogService;
        protected LoggedDxWindow()
        {
            LogWriter = new LogFileNameFormatter();
            DialogService = new MessageBoxService(this);

            // The fallback name keeps every later log line formatted with a class name even when
            // extraction fails.
            if (!ArgumentValidator.TryExtractClassName(GetType(), out ClassName))
            {
                ClassName = ResourceStrings.Lookup(-467589512);
            }

            String message = String.Format(ResourceStrings.Lookup(-467589619), ClassName);
            GetLogWriter().LogInfo(message, ResourceStrings.Lookup(-467654163), ResourceStrings.Lookup(-467467278), 32);

            Loaded += LoggedDxWindow_Loaded;
            Closed += LoggedDxWindow_Closed;
            Unloaded += LoggedDxWindow_Unloaded;
            // Sets the WPF language from the current culture so bindings format dates and numbers
            // the way the user's system does, not as en-US.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        protected ILogSink GetLogWriter()
        {
            return LogWriter;
        }

        public IMessageDialogService MessageDialogService
        {
            get
            {
                return DialogService;
            }
        }

        private void LoggedDxWindow_Loaded(Object a, RoutedEventArgs b)
        {
            // Runs on Loaded so the size is final; height and width shrink to the work area and
            // top and left are raised to at least 0, but a window wider than the area is not moved
            // back from the right edge.
            Rect size = SystemParameters.WorkArea;
            Height = Math.Min(Height, size.Height);
            Width = Math.Min(Width, size.Width);
            Top = Math.Max(Top, 0d);
            Left = Math.Max(Left, 0d);
            String message = String.Format(ResourceStrings.Lookup(-467589136), ClassName);
            GetLogWriter().LogInfo(message, ResourceStrings.Lookup(-467654163), ResourceStrings.Lookup(-467589247), 52);
        }
        private void LoggedDxWindow_Closed(Object a, EventArgs b)
        {
            String message = String.Format(ResourceStrings.Lookup(-467589206), ClassName);
            GetLogWriter().LogInfo(message, ResourceStrings.Lookup(-467654163), ResourceStrings.Lookup(-467589189), 58);
        }
        private void LoggedDxWindow_Unloaded(Object a, RoutedEventArgs b)
        {
            String message = String.Format(ResourceStrings.Lookup(-467589300), ClassName);
            GetLogWriter().LogInfo(message, ResourceStrings.Lookup(-467654163), ResourceStrings.Lookup(-467589293), 64);
        }
        public IMessageDialogService GetDialogService()
        {
            return DialogService;
        }
        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        Dispatcher IView.Dispatcher
        {
            get
            {
                return Dispatcher;
            }
        }

        /// <summary>
        /// Refreshing this host closes the window rather than redrawing it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}

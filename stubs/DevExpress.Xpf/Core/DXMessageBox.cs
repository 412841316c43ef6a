// Stand-in for DevExpress.Xpf.Core.DXMessageBox: the program's message boxes, handed on to WPF's
// MessageBox with the same text, caption, buttons, icon and default result.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return MessageBox.Show(messageBoxText, caption);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText)
        {
            return Show(owner, messageBoxText, string.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption)
        {
            return Show(owner, messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(owner, messageBoxText, caption, button, icon, MessageBoxResult.None);
        }

        /// <summary>
        /// The owner may be any element: the box is owned by the window that holds it, or has no
        /// owner when the element is in no window yet.
        /// </summary>
        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            Window window = owner as Window ?? (owner != null ? Window.GetWindow(owner) : null);
            if (window == null)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
            }
            return MessageBox.Show(window, messageBoxText, caption, button, icon, defaultResult);
        }
    }
}

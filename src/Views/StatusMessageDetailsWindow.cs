using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The details of a status message, opened from the main window's message list
    /// (Main.OnStatusMessageClick). No XAML of the program lays it out: it shows the message's
    /// data, read-only.
    /// </summary>
    [ViewName("StatusMessageDetails")]
    public sealed class StatusMessageDetailsWindow : DXWindow
    {
        public StatusMessageDetailsWindow(string data)
        {
            Content = new TextBox
            {
                Text = data,
                IsReadOnly = true,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            };
        }
    }
}

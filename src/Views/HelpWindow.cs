using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that UsersWindow.OnDashboardItemClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Help")]
    public sealed class HelpWindow : DXWindow
    {
    }
}

using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that OnDashboardClick, UsersWindow.ShowDashboard opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Dashboard")]
    public sealed class DashboardWindow : DXWindow
    {
    }
}

using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnDiagnosticsClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Diagnostics")]
    public sealed class DiagnosticsWindow : DXWindow
    {
        public DiagnosticsWindow(UserSession session)
        {
        }
    }
}

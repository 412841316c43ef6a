using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnStatementsClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Statements")]
    public sealed class StatementsWindow : DXWindow
    {
        public StatementsWindow(UserSession session)
        {
        }
    }
}

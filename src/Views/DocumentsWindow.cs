using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnDocumentsClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Documents")]
    public sealed class DocumentsWindow : DXWindow
    {
        public DocumentsWindow(UserSession session)
        {
        }
    }
}

using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnArchiveClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Archive")]
    public sealed class ArchiveWindow : DXWindow
    {
        public ArchiveWindow(UserSession session)
        {
        }
    }
}

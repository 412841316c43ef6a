using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnSortOrderClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("SortOrder")]
    public sealed class SortOrderWindow : DXWindow
    {
        public SortOrderWindow(UserSession session)
        {
        }
    }
}

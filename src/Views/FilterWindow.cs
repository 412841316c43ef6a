using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnFilterClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("Filter")]
    public sealed class FilterWindow : DXWindow
    {
        public FilterWindow(UserSession session)
        {
        }
    }
}

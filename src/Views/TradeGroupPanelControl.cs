using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// The trade group panel of the main window's messages area. No file of the program says what
    /// it shows, so it is the plain control, with no content.
    /// </summary>
    public sealed class TradeGroupPanelControl : UserControl
    {
    }
}

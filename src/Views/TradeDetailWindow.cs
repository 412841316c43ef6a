using DevExpress.Xpf.Core;
using PortfolioManager.BusinessModel;

namespace Views
{
    /// <summary>
    /// The summary's trade details (its trade links open it). No file of the program lays it out,
    /// so it is the plain window, with the trade as its data context and no content.
    /// </summary>
    [ViewName("TradeDetail")]
    public sealed class TradeDetailWindow : DXWindow
    {
        public TradeDetailWindow(TradeBase trade)
        {
            DataContext = trade;
        }
    }
}

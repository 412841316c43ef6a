using PortfolioManager.Core;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.WatchList
{
    /// <summary>
    /// Represents the model of a basic watchlist grid view panel.
    /// </summary>
    public class WatchListGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// The type of ticker quotes to be displayed.
        /// </summary>
        TickerQuotesType tickerQuotesType;

        /// <summary>
        /// Makes a working copy of this model.
        /// </summary>
        /// <returns> The working copy. </returns>
        public WatchListQuoteSettings MakeWorkingCopy() => new WatchListQuoteSettings(this);

        /// <summary>
        /// The type of ticker quotes to be displayed.
        /// </summary>
        public TickerQuotesType TickerQuotesType
        {
            // The field starts at the default value of TickerQuotesType until a caller sets it.
            get => tickerQuotesType;
            // Change notification goes through SetProperty so bound views and the working copy see
            // the new quote type under the name "TickerQuotesType".
            set => SetProperty(ref tickerQuotesType, value, () => TickerQuotesType);
        }
    }
}

/*
 * Holds the bindable state of a form that imports ticker symbols from a list. That state is a
 * ticker type, a selected market and the raw symbol text, and each setter hands its field to the
 * base class's SetProperty.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.Ticker
{
    public class ImportTickerSymbolsFromListModel : SimpleBindableObject
    {
        private TickerType tickerType;
        private MarketObject marketObject;
        private string tickerSymbols;

        public ImportTickerSymbolsFromListModel()
        {
            // The symbol text starts empty, not null. The ticker type keeps its enum default, and
            // the selected market stays null until set.
            tickerSymbols = string.Empty;
        }

        public TickerType TickerType
        {
            get => tickerType;
            set => SetProperty(ref tickerType, value, () => TickerType);
        }

        public MarketObject SelectedMarketObject
        {
            get => marketObject;
            set => SetProperty(ref marketObject, value, () => SelectedMarketObject);
        }

        public string TickerSymbols
        {
            get => tickerSymbols;
            set => SetProperty(ref tickerSymbols, value, () => TickerSymbols);
        }
    }
}

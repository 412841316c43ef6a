/*
 * Holds two bindable inputs, a selected MarketObject and free ticker-symbol text. Each is set
 * through SimpleBindableObject's overload that takes a name generator and an anonymous object.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.WatchList
{
    public class ImportTickerSymbolsFromListModel :
        SimpleBindableObject
    {
        #region Fields

        private MarketObject _selectedMarketObject;

        private string _tickerSymbols;

        #endregion Fields

        #region Constructors

        public ImportTickerSymbolsFromListModel()
        {
            // Starts the text as an empty string so TickerSymbols reads non-null until something
            // assigns it; SelectedMarketObject stays null until one is chosen.
            _tickerSymbols = string.Empty;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The selected market object.
        /// </summary>
        public MarketObject SelectedMarketObject
        {
            get
            {
                return _selectedMarketObject;
            }
            set
            {
                SetProperty(ref _selectedMarketObject, value,
                    () => Get(() => SelectedMarketObject),
                    new { SelectedMarketObject });
            }
        }

        /// <summary>
        /// The input ticker symbol list.
        /// </summary>
        public string TickerSymbols
        {
            get
            {
                return _tickerSymbols;
            }
            set
            {
                SetProperty(ref _tickerSymbols, value,
                    () => Get(() => TickerSymbols),
                    new { TickerSymbols });
            }
        }

        #endregion Properties
    }
}

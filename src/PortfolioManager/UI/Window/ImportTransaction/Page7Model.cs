/*
 * Holds three bindable values for one page of the transaction import window: a lookup from market
 * identifier to market object, a list of maps from ticker identifier to ticker base object, and a
 * flag for creating missing tickers. Each setter hands its backing field, the new value and a
 * lambda naming the property to the inherited SetProperty. No constructor sets anything, so the
 * values are whatever callers assign.
 */
using PortfolioManager.Collection.Enumeration;
using PortfolioManager.Core;
using PortfolioManager.Csv.Models.ForexTradeHistory.InteractiveBrokers;
using PortfolioManager.Csv.Models.StockTransactionHistory.InteractiveBrokers;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Services;
using PortfolioManager.UI.Model.Enum;
using PortfolioManager.Util.Binding;
using System.Collections.Generic;
using System.Windows;

namespace PortfolioManager.UI.Window.ImportTransaction
{
    public class Page7Model : SimpleBindableObject
    {
        /// <summary>
        /// Stays null until assigned. Once set, it is read by key: a MarketIdentifier yields its
        /// MarketObject.
        /// </summary>
        private IReadOnlyDictionary<MarketIdentifier, MarketObject> marketObjectLookupDictionary;
        public IReadOnlyDictionary<MarketIdentifier, MarketObject> MarketObjectLookupDictionary
        {
            get => marketObjectLookupDictionary;
            set => SetProperty(ref marketObjectLookupDictionary, value, () => MarketObjectLookupDictionary);
        }

        /// <summary>
        /// Stays null until a caller assigns a list, so readers must not assume it exists.
        /// </summary>
        private IList<PortfolioManager.ImportTransaction.Core.TradeModel.TickerIdentifierToTickerBaseObjectMap> tickerIdentifierToTickerBaseObjectMaps;
        public IList<PortfolioManager.ImportTransaction.Core.TradeModel.TickerIdentifierToTickerBaseObjectMap> TickerIdentifierToTickerBaseObjectMaps
        {
            get => tickerIdentifierToTickerBaseObjectMaps;
            set => SetProperty(ref tickerIdentifierToTickerBaseObjectMaps, value, () => TickerIdentifierToTickerBaseObjectMaps);
        }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool createMissingTickers;
        public bool CreateMissingTickers
        {
            get => createMissingTickers;
            set => SetProperty(ref createMissingTickers, value, () => CreateMissingTickers);
        }
    }
}

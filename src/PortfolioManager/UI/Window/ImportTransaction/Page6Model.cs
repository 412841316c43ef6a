/*
 * Holds the list that pairs market identifiers with market objects as one bindable property; it is
 * null until assigned, and a change means assigning a whole list through SetProperty.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel;
using PortfolioManager.UI.Window.ImportTransaction.Core;
using PortfolioManager.Util.Binding;
using System.Collections.Generic;

namespace PortfolioManager.UI.Window.ImportTransaction {
    public class Page6Model : SimpleBindableObject {
        private IList<MarketIdentifierToMarketObjectMap> marketIdentifierToMarketObjectMaps;

        public IList<MarketIdentifierToMarketObjectMap> MarketIdentifierToMarketObjectMaps {
            get => marketIdentifierToMarketObjectMaps;
            set => SetProperty(ref marketIdentifierToMarketObjectMaps, value, () => MarketIdentifierToMarketObjectMaps);
        }
    }
}

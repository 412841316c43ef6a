/*
 * Margin trade on a share: both constructors pass their arguments to MarginTradeBase, one for a
 * trade still open and one that also carries the close quantity, close record and profit and loss
 * at closing. The typed properties cast the base's open-trade object and ticker to their
 * share-specific types, and market exposure is the best price times the quantity.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed class ShareMarginTrade : MarginTradeBase
    {
        public ShareMarginTrade(
            IBusinessModelState config,
            OpenShareMarginTradeObject openShareMarginTradeObject,
            decimal bestMarketPrice,
            decimal exposure,
            decimal commission)
            :
            base(
                config,
                openShareMarginTradeObject,
                bestMarketPrice,
                exposure,
                commission)
        {
            this.Initialize();
        }

        public ShareMarginTrade(
            IBusinessModelState config,
            OpenShareMarginTradeObject openShareMarginTradeObject,
            decimal bestMarketPrice,
            decimal exposure,
            CloseTradeQuantityObject closeTradeQuantityObject,
            CloseShareMarginTradeObject closeShareMarginTradeObject,
            decimal profitAndLossDuringClosing)
            : base(
                config,
                openShareMarginTradeObject,
                bestMarketPrice,
                exposure,
                closeTradeQuantityObject,
                closeShareMarginTradeObject,
                profitAndLossDuringClosing)
        {
            this.Initialize();
        }

        private void Initialize()
        {
        }

        public OpenShareMarginTradeObject OpenShareMarginTradeObject
        {
            // Hard cast: if the base holds an open-trade object of another type this throws
            // InvalidCastException instead of returning null; both constructors only accept
            // OpenShareMarginTradeObject.
            get => (OpenShareMarginTradeObject) base.OpenTradeBaseObject;
        }

        public StockTicker StockTicker
        {
            // Same hard cast for the ticker, so a ticker that is not a StockTicker throws here.
            get => (StockTicker) base.Ticker;
        }

        protected override PortfolioManager.BusinessModel.Money ComputeMarketExposure(
            PortfolioManager.BusinessModel.Money bestMarketPrice)
        {
            // Example: a best market price of 12.50 and a quantity of 100 give an exposure of
            // 1250, computed through the Money multiply operator.
            return bestMarketPrice * this.Quantity;
        }
    }
}

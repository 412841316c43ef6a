/*
 * Margin trade for a futures position, built either from an open trade or from a closed quantity;
 * both constructors pass a fixed 1m to the base class and then cache the tick value in the
 * buy-side base currency. Contract face value turns a price into a count of ticks and values each
 * tick, and market exposure multiplies that face value by the quantity.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed class FuturesMarginTrade : MarginTradeBase
    {
        private Money tickValue;

        public FuturesMarginTrade(IBusinessModelState state, OpenFuturesTradeObject openFuturesTradeObject, decimal openRate, decimal lastRate)
            : base(state, openFuturesTradeObject, openRate, 1m, lastRate)
        {
            InitializeTickValue();
        }

        public FuturesMarginTrade(IBusinessModelState state, OpenFuturesTradeObject openFuturesTradeObject, decimal openRate, CloseTradeQuantityObject closeTradeQuantityObject, CloseFuturesTradeObject closeFuturesTradeObject, decimal closeRate)
            : base(state, openFuturesTradeObject, 1m, openRate, closeTradeQuantityObject, closeFuturesTradeObject, closeRate)
        {
            InitializeTickValue();
        }

        private void InitializeTickValue()
        {
            tickValue = new Money(BuyCurrencyConversionRate.BaseCurrency, OpenFuturesTradeObject.TickValue);
        }

        public OpenFuturesTradeObject OpenFuturesTradeObject => (OpenFuturesTradeObject)OpenTradeBaseObject;

        public FuturesTicker FuturesTicker => (FuturesTicker)Ticker;

        public Money TickValue => tickValue;

        public decimal TickSize => OpenFuturesTradeObject.TickSize;

        public Money ContractFaceValueAtBuyPrice => ComputeContractFaceValue(CostBasisPrice);

        public Money ContractFaceValueAtSellPrice => ComputeContractFaceValue(SelectedSellPrice);

        /// <summary>
        /// A price of 4,000 with tick size 0.25 and tick value 12.50 gives 16,000 ticks × 12.50 =
        /// 200,000.
        /// </summary>
        private Money ComputeContractFaceValue(Money price)
        {
            return price / TickSize * TickValue;
        }

        protected override Money ComputeMarketExposure(Money total)
        {
            return ComputeContractFaceValue(total) * Quantity;
        }
    }
}

/*
 * Models an opened futures position during import, adding tick value and tick size to the
 * inherited margin fields. Market and ticker identifiers are computed from MarketName and
 * TickerSymbol on each read, with the market tagged Ordinary and the ticker Futures. The
 * dependency registrations tie each computed identifier to the properties its getter reads.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using System.Linq.Expressions;
    using Exceptions;
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using Validation.Validator;
    using Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

    public class OpenFuturesTrade : OpenMarginTradeBase
    {
        private decimal _tickValue;

        private decimal _tickSize;

        public override InstrumentType InstrumentType => InstrumentType.Futures;

        public decimal TickValue
        {
            get => _tickValue;

            set => SetProperty(ref _tickValue, value, () => TickValue);
        }

        public decimal TickSize
        {
            get => _tickSize;

            set => SetProperty(ref _tickSize, value, () => TickSize);
        }

        public override MarketIdentifier MarketIdentifier
        {
            get
            {
                // A blank or missing name gives null; nothing else about the market is checked
                // here.
                if (string.IsNullOrWhiteSpace(MarketName))
                {
                    return null;
                }

                return new MarketIdentifier(MarketType.Ordinary, MarketName);
            }
        }

        public override TickerIdentifier TickerIdentifier
        {
            get
            {
                // MarketIdentifier is read twice here, building two instances from the same
                // arguments; with MarketName "ABC" and TickerSymbol "", the second test fails and
                // default is returned.
                if (MarketIdentifier != null && !string.IsNullOrWhiteSpace(TickerSymbol))
                {
                    return new TickerIdentifier(MarketIdentifier, TickerType.Futures, TickerSymbol);
                }

                return default;
            }
        }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            // Base registrations run first, so inherited dependencies stay in the tree alongside
            // these three.
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
        }

        protected override ValidatorBase GetValidator()
        {
            return new OpenFuturesTradeValidator(this);
        }
    }
}

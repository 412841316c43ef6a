/*
 * Models an opened cash share position during import, with no margin fields. MarketIdentifier and
 * TickerIdentifier are derived from MarketName and TickerSymbol on every read, as an ordinary
 * market and a stock ticker, and the dependency tree records which inputs each derived value
 * follows.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using System.Linq.Expressions;
    using Exceptions;
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using Validation.Validator;
    using Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

    public class OpenShareTrade : OpenTradeBase
    {
        public override InstrumentType InstrumentType => InstrumentType.Share;

        public override MarketIdentifier MarketIdentifier
        {
            get
            {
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
                // Returns default unless both inputs are present; for example MarketName "ABC"
                // with TickerSymbol "XYZ" gives a Stock ticker on the ABC market.
                if (MarketIdentifier != null && !string.IsNullOrWhiteSpace(TickerSymbol))
                {
                    return new TickerIdentifier(MarketIdentifier, TickerType.Stock, TickerSymbol);
                }

                return default;
            }
        }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
        }

        protected override ValidatorBase GetValidator()
        {
            return new OpenShareTradeValidator(this);
        }
    }
}

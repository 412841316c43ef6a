/*
 * Models an opened share position bought on margin: it inherits the margin fields, reports
 * InstrumentType.ShareMargin, and computes stock ticker identifiers on an ordinary market from
 * MarketName and TickerSymbol on each read. Its identifier logic matches the plain share trade;
 * the two differ in base class, instrument type and the validator created.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using System.Linq.Expressions;
    using Exceptions;
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using Validation.Validator;
    using Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

    public class OpenShareMarginTrade : OpenMarginTradeBase
    {
        public override InstrumentType InstrumentType => InstrumentType.ShareMargin;

        public override MarketIdentifier MarketIdentifier
        {
            get
            {
                // Whitespace-only names count as missing, so " " gives null rather than a market.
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

            // TickerIdentifier is registered against MarketIdentifier, not MarketName, mirroring
            // its getter, which reads MarketIdentifier and TickerSymbol only.
            PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
        }

        protected override ValidatorBase GetValidator()
        {
            return new OpenShareMarginTradeValidator(this);
        }
    }
}

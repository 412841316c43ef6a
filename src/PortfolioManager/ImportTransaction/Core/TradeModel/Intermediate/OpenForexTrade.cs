/*
 * Models an opened forex position during transaction import: it adds a lot size to the inherited
 * margin fields and derives market and ticker identifiers from the entered market name and ticker
 * symbol. Neither identifier is stored; each read rebuilds it, and the dependency registrations
 * below tie it to its inputs. Markets are tagged FX and tickers CurrencyPair.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using Exceptions;
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using Validation.Validator;
    using Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

    public class OpenForexTrade : OpenMarginTradeBase
    {
        private decimal _lotSize;

        public override InstrumentType InstrumentType => InstrumentType.Forex;

        public decimal LotSize
        {
            get => _lotSize;

            set => SetProperty(ref _lotSize, value, () => LotSize);
        }
        
        public override MarketIdentifier MarketIdentifier
        {
            get
            {
                // A null, empty or blank name such as "  " yields null, which in turn makes
                // TickerIdentifier yield default.
                if (string.IsNullOrWhiteSpace(MarketName))
                {
                    return null;
                }

                return new MarketIdentifier(MarketType.FX, MarketName);
            }
        }

        public override TickerIdentifier TickerIdentifier
        {
            get
            {
                // Both parts are needed: with MarketName "X" but a blank TickerSymbol, the result
                // is still default.
                if (MarketIdentifier != null && !string.IsNullOrWhiteSpace(TickerSymbol))
                {
                    return new TickerIdentifier(MarketIdentifier, TickerType.CurrencyPair, TickerSymbol);
                }

                return default;
            }
        }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
            // TickerIdentifier is tied to MarketIdentifier rather than directly to MarketName,
            // matching what its getter reads.
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
            PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
        }

        protected override ValidatorBase GetValidator()
        {
            return new OpenForexTradeValidator(this);
        }
    }
}

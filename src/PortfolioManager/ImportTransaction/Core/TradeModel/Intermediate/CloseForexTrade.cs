/*
 * Models the closing side of a forex trade. It fixes the instrument type and derives the market
 * and ticker identifiers from the raw MarketName and TickerSymbol. It also tells the dependency
 * tree which properties those identifiers follow, and supplies its own validator.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Property;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;
using System.Linq.Expressions;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate {
	public class CloseForexTrade : CloseMarginTradeBase {
		public override InstrumentType InstrumentType { get { return InstrumentType.Forex; } }
		
		/// <summary>
		/// Forex markets are typed as FX; a blank or whitespace market name yields null.
		/// </summary>
		public override MarketIdentifier MarketIdentifier {
			get {
				if (!string.IsNullOrWhiteSpace(MarketName)) {
					return new MarketIdentifier(MarketType.FX, MarketName);
				}
				else {
					return null;
				}
			}
		}

		public override TickerIdentifier TickerIdentifier {
			get {
				// Read once into a local because each access builds a new identifier. For example,
				// a blank MarketName gives null here, and so a null ticker even when TickerSymbol
				// is set.
				var cachedMarketIdentifier = MarketIdentifier;

				if (cachedMarketIdentifier != null) {
					if (!string.IsNullOrWhiteSpace(TickerSymbol)) {
						return new TickerIdentifier(cachedMarketIdentifier, TickerType.CurrencyPair, TickerSymbol);
					}
				}

				return null;
			}
		}

		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree) {
			// Base links are registered first. The three added ones let a MarketName change reach
			// MarketIdentifier and, through it, TickerIdentifier.
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			this.PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
			this.PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
			this.PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
		}

		protected override ValidatorBase GetValidator() {
			// A new validator bound to this trade is built on every call; none is cached.
			return new CloseForexTradeValidator(this);
		}
	}
}

/*
 * Models the closing side of a margin share trade. Markets are typed as ordinary and tickers as
 * stock. Identifiers are computed on each read from MarketName and TickerSymbol, the dependency
 * tree is told which inputs they follow, and a matching validator is supplied.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Property;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;
using System.Linq.Expressions;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate {
	public class CloseShareMarginTrade : CloseMarginTradeBase {
		public override InstrumentType InstrumentType { get { return InstrumentType.ShareMargin; } }

		/// <summary>
		/// Shares trade on ordinary markets, as their opening trades do; a blank or whitespace name
		/// yields null.
		/// </summary>
		public override MarketIdentifier MarketIdentifier {
			get {
				if (!string.IsNullOrWhiteSpace(MarketName)) {
					return new MarketIdentifier(MarketType.Ordinary, MarketName);
				}
				else {
					return null;
				}
			}
		}

		public override TickerIdentifier TickerIdentifier {
			get {
				// One read of MarketIdentifier serves both the null check and the constructor.
				// With MarketName set but TickerSymbol blank the result is null, and it is also
				// null when MarketName is blank.
				var cachedMarketIdentifier = MarketIdentifier;

				if (cachedMarketIdentifier != null) {
					if (!string.IsNullOrWhiteSpace(TickerSymbol)) {
						return new TickerIdentifier(cachedMarketIdentifier, TickerType.Stock, TickerSymbol);
					}
				}

				return null;
			}
		}

		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree) {
			// Base registrations come first. Then MarketIdentifier is tied to MarketName, and
			// TickerIdentifier to both MarketIdentifier and TickerSymbol, so edits to either raw
			// field raise its notice.
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			this.PropertyChangeDependsOn(propertyDependencyTree, () => MarketIdentifier, () => MarketName);
			this.PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => MarketIdentifier);
			this.PropertyChangeDependsOn(propertyDependencyTree, () => TickerIdentifier, () => TickerSymbol);
		}

		protected override ValidatorBase GetValidator() {
			// Built anew on each call and bound to this trade.
			return new CloseShareMarginTradeValidator(this);
		}
	}
}

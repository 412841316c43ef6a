/*
 * Implements the market-type hooks for MarketIdentifierToMarketObjectMap items. HasMarketType
 * tests an item's type, and GetMarketType casts the item and reads its market type; the cast
 * throws for any other type.
 */
namespace Views
{
    public sealed class MarketTypeConverter : UpdateFileLinks
    {
        protected override PortfolioManager.Core.MarketType GetMarketType(object marketIdentifier)
        {
			var m = (PortfolioManager.ImportTransaction.Core.TradeModel.MarketIdentifierToMarketObjectMap)marketIdentifier;
            return m.MarketIdentifier.MarketType;
        }

        protected override bool HasMarketType(object marketIdentifier)
		{
			return marketIdentifier is PortfolioManager.ImportTransaction.Core.TradeModel.MarketIdentifierToMarketObjectMap;
		}
    }
}

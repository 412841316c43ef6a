/*
 * Pairs a market identifier, fixed once constructed, with a market object that can be set or
 * replaced later through SetProperty. With the one-argument constructor the object stays null
 * until it is assigned.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using PortfolioManager.Util.Binding;

    public class MarketIdentifierToMarketObjectMap : SimpleBindableObject
    {
        private readonly MarketIdentifier _marketIdentifier;
        /// <summary>
        /// Public, so it can also be written directly; only the MarketObject setter goes through
        /// SetProperty.
        /// </summary>
        public MarketObject _marketObject;

        public MarketIdentifierToMarketObjectMap(MarketIdentifier marketIdentifier)
        {
            _marketIdentifier = marketIdentifier;
        }

        public MarketIdentifierToMarketObjectMap(MarketIdentifier marketIdentifier, MarketObject marketObject)
        {
            _marketIdentifier = marketIdentifier;
            _marketObject = marketObject;
        }

        public MarketIdentifier MarketIdentifier => _marketIdentifier;

        public MarketObject MarketObject
        {
            get => _marketObject;

            set => SetProperty(ref _marketObject, value, () => MarketObject);
        }
    }
}

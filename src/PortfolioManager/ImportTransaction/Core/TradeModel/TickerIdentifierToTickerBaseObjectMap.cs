/*
 * Pairs a ticker identifier, fixed once constructed, with a ticker base object that can be
 * assigned or replaced later through SetProperty. When built with only the identifier, the object
 * stays null until a value is set.
 */
namespace PortfolioManager.ImportTransaction.Core.TradeModel
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;
    using PortfolioManager.Util.Binding;

    public class TickerIdentifierToTickerBaseObjectMap : SimpleBindableObject
    {
        private readonly TickerIdentifier _tickerIdentifier;
        /// <summary>
        /// Public, so it can also be written directly; only the TickerBaseObject setter goes
        /// through SetProperty.
        /// </summary>
        public TickerBaseObject _tickerBaseObject;

        public TickerIdentifierToTickerBaseObjectMap(TickerIdentifier tickerIdentifier)
        {
            _tickerIdentifier = tickerIdentifier;
        }

        public TickerIdentifierToTickerBaseObjectMap(TickerIdentifier tickerIdentifier, TickerBaseObject tickerBaseObject)
        {
            _tickerIdentifier = tickerIdentifier;
            _tickerBaseObject = tickerBaseObject;
        }

        public TickerIdentifier TickerIdentifier => _tickerIdentifier;

        public TickerBaseObject TickerBaseObject
        {
            get => _tickerBaseObject;

            set => SetProperty(ref _tickerBaseObject, value, () => TickerBaseObject);
        }
    }
}

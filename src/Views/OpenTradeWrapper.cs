/*
 * Wraps an open-trade database object as a trade entry. Instrument, account, ticker, date,
 * brokerage formula and groups are read straight from the wrapped object, and price and quantity
 * come from its current open-quantity record. The constructor ties the close-trade quantity list
 * to this wrapper, so entries point back at it through their OpenTrade. QuantityUnassigned
 * combines the open record and that list to give what is still free. CreateWrapper picks the
 * concrete wrapper subclass from the runtime type of the database object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.Util.Xpo;

namespace Views
{
    public abstract class OpenTradeWrapper : TradeBase, IOpenTrade, ITradeEntry
    {
        /// <summary>
        /// Built with this wrapper, the close-trade quantity list and a setter that assigns
        /// OpenTrade, so each linked entry refers back to this trade.
        /// </summary>
        private readonly ListChangeBinder<CloseTradeQuantity, IOpenTrade> _xOpenTrade;
        private readonly OpenTradeBaseObject _openTradeBaseObject;

        protected OpenTradeWrapper(OpenTradeBaseObject openTradeBaseObject)
        {
            _openTradeBaseObject = openTradeBaseObject;
            _xOpenTrade = new ListChangeBinder<CloseTradeQuantity, IOpenTrade>(this, CloseTradeQuantities,
                (a, trade) => a.OpenTrade = trade);
        }

        public OpenTradeBaseObject OpenTradeBaseObject => _openTradeBaseObject;

        public InstrumentType     InstrumentType       => OpenTradeBaseObject.InstrumentType;

        public PositionType       PositionType         => OpenTradeBaseObject.PositionType;

        public AccountObject      AccountObject        => OpenTradeBaseObject.AccountObject;

        public TickerBaseObject   TickerBaseObject     => OpenTradeBaseObject.TickerBaseObject;

        public DateTime           TransactionDateTime  => OpenTradeBaseObject.TransactionDateTime;

        /// <summary>
        /// Price and Quantity follow whichever quantity record is current at read time, so they can
        /// change without this wrapper changing.
        /// </summary>
        public decimal            Price                => OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Price;

        public decimal            Quantity             => OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Quantity;

        /// <summary>
        /// Quantity left after taking out what is sold, pending sales included, and what the close
        /// entries here claim. For example, 100 held, 30 sold and closes of 20 and 30 leave 100 -
        /// (30 + 50) = 20. An empty close list sums to 0, and the result goes negative when more is
        /// assigned than held.
        /// </summary>
        public decimal QuantityUnassigned
        {
            get
            {
                var quantity = Quantity;
                var openQ    = OpenTradeBaseObject.CurrentOpenTradeQuantityObject.QuantitySoldWithPendingIncluded;
                var closed   = CloseTradeQuantities.Sum(a => a.Quantity);
                return quantity - (openQ + closed);
            }
        }


        public BrokerageFormulaObject BrokerageFormulaObject => OpenTradeBaseObject.BrokerageFormulaObject;

        public IList<TradeGroupObject> TradeGroupObjects => OpenTradeBaseObject.TradeGroupObjects;

        public static OpenTradeWrapper CreateWrapper(OpenTradeBaseObject a)
        {
            if (a is OpenShareTradeObject openShareTradeObject)
                return new OpenShareTradeAdapter(openShareTradeObject);

            if (a is OpenShareMarginTradeObject openShareMarginTradeObject)
                return new OpenShareMarginTradeItem(openShareMarginTradeObject);

            if (a is OpenFuturesTradeObject openFuturesTradeObject)
                return new OpenFuturesTradeView(openFuturesTradeObject);

            if (a is OpenForexTradeObject openForexTradeObject)
                return new ForexTradeView(openForexTradeObject);

            // Reached when the object matches none of the four handled subtypes; the message is
            // built from looked-up resource text and the object's type.
            throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426781), a.GetType()));
        }
    }
}

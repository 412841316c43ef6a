/*
 * Common surface of a database trade record: instrument and buy/sell type, the linked user,
 * ticker, account and conversion-rate objects, its expense list and its transaction time, with
 * change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PortfolioManager.DatabaseModel
{
    public interface ITradeObject :
        INotifyPropertyChanged
    {
        InstrumentType InstrumentType { get; }

        TradeTransactionType TradeTransactionType { get; }

        UserObject UserObject { get; set; }

        TickerBaseObject TickerBaseObject { get; set; }

        AccountObject AccountObject { get; set; }

        IList<TradeExpenseObject> TradeExpenseObjects { get; }

        CurrencyConversionRateObject CurrencyConversionRateObject { get; set; }

        DateTime TransactionDateTime { get; set; }
    }
}

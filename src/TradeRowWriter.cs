/*
 * Writes one trade's fields into every dictionary in a sequence, using upper-case column keys, so
 * each dictionary receives identical values. AppendTradeFieldsByType picks the overload for the
 * trade's concrete type. Each typed overload first writes the common TradeBase fields, then the
 * margin fields for margin trades, then its own fields. An unsupported type throws. Each overload
 * enumerates the sequence separately, so the sequence must give back the same dictionaries every
 * time it is enumerated. A lazily built sequence that creates new dictionaries on each pass would
 * lose the earlier writes.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

public static class TradeRowWriter
{
    public static void AppendTradeFieldsByType(TradeBase type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        // The type checks run in this order and the first match wins, so if one of these types
        // derives from another, the earlier check claims it.
        if (type is ShareTrade)
        {
            TradeRowWriter.AppendTradeFields((ShareTrade)type, fieldDictionaries);
            return;
        }
        if (type is ShareMarginTrade)
        {
            TradeRowWriter.AppendTradeFields((ShareMarginTrade)type, fieldDictionaries);
            return;
        }
        if (type is FuturesMarginTrade)
        {
            TradeRowWriter.AppendTradeFields((FuturesMarginTrade)type, fieldDictionaries);
            return;
        }
        if (type is ForexMarginTrade)
        {
            TradeRowWriter.AppendTradeFields((ForexMarginTrade)type, fieldDictionaries);
            return;
        }
        // The exception message includes the runtime type, which identifies the trade type that
        // has no overload.
        throw new Exception(string.Format("No mapping for {0}... {1}", ResourceStrings.Lookup(-467533683), type.GetType()));
    }

    private static void AppendTradeFields(ShareTrade type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        // The common fields are written first, then the share-only transaction type is added on
        // top of them.
        TradeRowWriter.AppendTradeFields((TradeBase)type, fieldDictionaries);
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            dictionary["OPENSHARETRADETRANSACTIONTYPE"] = type.OpenShareTradeTransactionType;
        }
    }

    private static void AppendTradeFields(ShareMarginTrade type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        TradeRowWriter.AppendTradeFields((TradeBase)type, fieldDictionaries);
        // A share margin trade adds nothing beyond the common fields and the margin fields.
        TradeRowWriter.AppendTradeFields((MarginTradeBase)type, fieldDictionaries);
    }

    private static void AppendTradeFields(FuturesMarginTrade type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        TradeRowWriter.AppendTradeFields((TradeBase)type, fieldDictionaries);
        TradeRowWriter.AppendTradeFields((MarginTradeBase)type, fieldDictionaries);
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            // Futures trades also record their tick size and tick value in each dictionary.
            dictionary["TICKSIZE"] = type.TickSize;
            dictionary["TICKVALUE"] = type.TickValue.ValueOrDefault;
        }
    }

    private static void AppendTradeFields(ForexMarginTrade type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        TradeRowWriter.AppendTradeFields((TradeBase)type, fieldDictionaries);
        TradeRowWriter.AppendTradeFields((MarginTradeBase)type, fieldDictionaries);
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            // Forex trades also record their lot size.
            dictionary["LOTSIZE"] = type.LotSize;
        }
    }

    private static void AppendTradeFields(MarginTradeBase type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            dictionary["ISFIXEDMARGIN"] = type.IsFixedMargin;
            // Exactly one of LEVERAGE and MARGINPERCONTRACT carries a value, and the other is
            // written as 0. For example, a fixed-margin trade with a per-contract margin of 500
            // gives LEVERAGE 0 and MARGINPERCONTRACT 500.
            if (type.IsFixedMargin)
            {
                dictionary["LEVERAGE"] = 0m;
                dictionary["MARGINPERCONTRACT"] = type.MarginPerContract.ValueOrDefault;
            }
            else
            {
                dictionary["LEVERAGE"] = type.Leverage;
                dictionary["MARGINPERCONTRACT"] = 0m;
            }
        }
    }

    private static void AppendTradeFields(TradeBase type, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            dictionary["INSTRUMENT_TYPE_NAME"] = type.InstrumentType;
            // Account, market and group references are stored as their type-safe IDs, while the
            // ticker is stored as its key.
            dictionary["DEBITACCOUNT_ID"] = type.DebitAccount.AccountObject.TypeSafeAccountObjectID;
            dictionary["CREDITACCOUNT_ID"] = type.CreditAccount.AccountObject.TypeSafeAccountObjectID;
            dictionary["TICKER_CODE"] = type.Ticker.TickerBaseObject.TickerKey;
            dictionary["MARKET_ID"] = type.Ticker.Market.MarketObject.TypeSafeMarketObjectID;
            // ToArray runs inside the loop, so each dictionary gets its own array. A trade with no
            // groups gets an empty array.
            dictionary["TAGGROUPIDS"] = Enumerable.ToArray(Enumerable.Select<PortfolioManager.BusinessModel.TradeGroup, TypeSafeObjectID<TradeGroupObject>>(type.TradeGroups.BusinessModels, tradeGroup => tradeGroup.TradeGroupObject.TypeSafeTradeGroupObjectID));
            dictionary["POSITIONTYPE"] = type.PositionType;
            dictionary["QUANTITY"] = type.Quantity;
            dictionary["ISSOLD"] = type.IsSold;
            dictionary["BUYCURRENCYCONVERSIONRATE"] = type.BuyCurrencyConversionRate.ConversionRate;
            // The buy rate's base currency is stored as BUYCURRENCYCODE and its quote currency as
            // SELLCURRENCYCODE_BUY. The selected-sell rate below is mapped the other way round:
            // base to SELLCURRENCYCODE_SELECTEDSELL and quote to BUYCURRENCYCODE_SELECTEDSELL.
            dictionary["BUYCURRENCYCODE"] = type.BuyCurrencyConversionRate.BaseCurrency.Code;
            dictionary["SELLCURRENCYCODE_BUY"] = type.BuyCurrencyConversionRate.QuoteCurrency.Code;
            dictionary["BUYDATE"] = type.BuyDateTime;
            dictionary["BUYPRICE"] = type.BuyPrice.ValueOrDefault;
            dictionary["COSTBASIS"] = type.CostBasisPrice.ValueOrDefault;
            // All sell-side values come from the trade's selected sell, not from any other sell it
            // may have.
            dictionary["SELLCURRENCYCONVERSIONRATE"] = type.SelectedSellCurrencyConversionRate.ConversionRate;
            dictionary["SELLCURRENCYCODE_SELECTEDSELL"] = type.SelectedSellCurrencyConversionRate.BaseCurrency.Code;
            dictionary["BUYCURRENCYCODE_SELECTEDSELL"] = type.SelectedSellCurrencyConversionRate.QuoteCurrency.Code;
            dictionary["SELLDATE"] = type.SelectedSellDateTime;
            dictionary["SELLPRICE"] = type.SelectedSellPrice.ValueOrDefault;
            // Expenses are written per side in the trade currency: margin, brokerage, other, and
            // their total.
            dictionary["BUYMARGINEXPENSE"] = type.BuyTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["BUYBROKERAGEEXPENSE"] = type.BuyTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["BUYOTHEREXPENSE"] = type.BuyTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["BUYTOTALEXPENSE"] = type.BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["SELLMARGINEXPENSE"] = type.SelectedSellTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["SELLBROKERAGEEXPENSE"] = type.SelectedSellTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["SELLOTHEREXPENSE"] = type.SelectedSellTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["SELLTOTALEXPENSE"] = type.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency.ValueOrDefault;
            dictionary["DAYSHELD"] = type.DaysHeld;
            dictionary["BUYNETAMOUNT"] = type.BuyNetAmount.ValueOrDefault;
            dictionary["SELLNETAMOUNT"] = type.SellNetAmount.ValueOrDefault;
            dictionary["TOTALEXPENSES"] = type.TotalExpenses.ValueOrDefault;
            dictionary["INITIALMARGIN"] = type.InitialMargin.ValueOrDefault;
            dictionary["INITIALMARGINWITHCOST"] = type.InitialMarginWithCosts.ValueOrDefault;
            dictionary["P_L"] = type.ProfitLoss.ValueOrDefault;
            dictionary["P_LWITHINCOME"] = type.ProfitLossWithIncome.ValueOrDefault;
            // The aliases below only give names to the key and the nullable value; they write into
            // the same dictionary.
            IDictionary<string, object> dictionary2 = dictionary;
            string key = "P_L%";
            decimal? percentProfitLoss = type.PercentProfitLoss;
            // A missing percentage is written as 0, so a trade with no percentage cannot be told
            // apart from one at exactly 0%.
            dictionary2[key] = (percentProfitLoss.GetValueOrDefault(0m));
            IDictionary<string, object> dictionary3 = dictionary;
            string key2 = "P_LWITHINCOME%";
            decimal? percentProfitLossWithIncome = type.PercentProfitLossWithIncome;
            dictionary3[key2] = (percentProfitLossWithIncome.GetValueOrDefault(0m));
            // Stops and targets are each written three ways: their type, the raw setting, and the
            // resulting price.
            dictionary["INITIALSTOPTYPE"] = type.InitialStopLossType;
            dictionary["INITIALSTOP"] = type.InitialStopLoss;
            dictionary["INITIALSTOPPRICE"] = type.InitialStopLossPrice.ValueOrDefault;
            dictionary["CURRENTSTOPPRICE"] = type.CurrentStopLossPrice.ValueOrDefault;
            dictionary["TARGETTYPE"] = type.TargetType;
            dictionary["TARGET"] = type.Target;
            dictionary["TARGETPRICE"] = type.TargetPrice.ValueOrDefault;
        }
    }
}

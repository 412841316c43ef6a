using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UserInterface.Inputs;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Framework.Utility;
using PortfolioManager.Core;
using Views;

/// <summary>
/// Writes the values of trades into the parameters passed to the calculation engine.
/// </summary>
public sealed class TradeDictionaryWriter
{
    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeBaseObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    public static void WriteOpenTrade(OpenTradeBaseObject openTradeBaseObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Checks use "is", so a subclass of one of these types takes the first branch that matches
        // it. A null trade fails every check and then throws NullReferenceException on GetType in
        // the else branch, not the translated exception.
        if (openTradeBaseObject is OpenShareTradeObject)
            PopulateParametersToPassToCalculationEngine((OpenShareTradeObject)openTradeBaseObject, parameters);
        else if (openTradeBaseObject is OpenShareMarginTradeObject)
            PopulateParametersToPassToCalculationEngine((OpenShareMarginTradeObject)openTradeBaseObject, parameters);
        else if (openTradeBaseObject is OpenFuturesTradeObject)
            PopulateParametersToPassToCalculationEngine((OpenFuturesTradeObject)openTradeBaseObject, parameters);
        else if (openTradeBaseObject is OpenForexTradeObject)
            PopulateParametersToPassToCalculationEngine((OpenForexTradeObject)openTradeBaseObject, parameters);
        else
            throw new Exception(string.Format(Translatable.UnexpectedlyReceivedAn, Translatable.Open2, openTradeBaseObject.GetType()));
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(OpenShareTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Each helper enumerates parameters again, so the sequence must hand back the same
        // dictionaries on every pass. A lazy sequence that creates new dictionaries would drop
        // everything written by the earlier passes.
        PopulateOpenTradeParametersToPassToCalculationEngine(openTradeObject, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(OpenShareMarginTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Common values are written first and margin values after. A key written by both would
        // keep the later value.
        PopulateOpenTradeParametersToPassToCalculationEngine(openTradeObject, parameters);
        PopulateOpenMarginTradeBaseObject(openTradeObject, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(OpenFuturesTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Futures keys are written last, after the common and margin keys.
        PopulateOpenTradeParametersToPassToCalculationEngine(openTradeObject, parameters);
        PopulateOpenMarginTradeBaseObject(openTradeObject, parameters);

        foreach (var parameter in parameters)
        {
            // Tick size and value come straight from the open trade, without a fallback.
            parameter[CalculationInput.TickSize.ToString()] = openTradeObject.TickSize;
            parameter[CalculationInput.TickValue.ToString()] = openTradeObject.TickValue;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(OpenForexTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Forex adds only the lot size on top of the common and margin keys.
        PopulateOpenTradeParametersToPassToCalculationEngine(openTradeObject, parameters);
        PopulateOpenMarginTradeBaseObject(openTradeObject, parameters);

        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.LotSize.ToString()] = openTradeObject.LotSize;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateOpenMarginTradeBaseObject(OpenMarginTradeBaseObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Both Leverage and MarginPerContract receive the same LeverageOrMarginPerContract value
        // here. The edited-trade path instead zeroes whichever one does not apply.
        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.IsFixedMargin.ToString()] = openTradeObject.IsFixedMargin;
            parameter[CalculationInput.Leverage.ToString()] = openTradeObject.LeverageOrMarginPerContract;
            parameter[CalculationInput.MarginPerContract.ToString()] = openTradeObject.LeverageOrMarginPerContract;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateOpenTradeParametersToPassToCalculationEngine(OpenTradeBaseObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        //Populate the parameters to be passed to the calculation engine for currency conversion.
        CurrencyRateWriter.WriteRate(openTradeObject.CurrencyConversionRateObject, parameters);

        //Populate the parameters to be passed to the calculation engine for trade expenses.
        PopulateParametersToPassToCalculationEngine(openTradeObject.TradeExpenseObjects, parameters);

        // Currency and expense keys were written just above. Nothing below overwrites them.
        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.TradeTransactionType.ToString()] = openTradeObject.TradeTransactionType;
            
            parameter[CalculationInput.MarketInstrumentType.ToString()] = openTradeObject.InstrumentType;
            parameter[CalculationInput.PositionType.ToString()] = openTradeObject.PositionType;

            // A null ticker or account falls back to the shared instance cast to the ID type, so
            // the key is always present.
            parameter[CalculationInput.MarketID.ToString()] = openTradeObject.TickerBaseObject.SelectOrFallback(x => x.MarketObject.TypeSafeMarketObjectID, (TypeSafeObjectID<MarketObject>)SingletonHolder.GetInstance());
            parameter[CalculationInput.TickerKey.ToString()] = openTradeObject.TickerBaseObject.SelectOrFallback(x => x.TickerKey, (TickerKey)SingletonHolder.GetInstance());
            parameter[CalculationInput.AccountID.ToString()] = openTradeObject.AccountObject.SelectOrFallback(x => x.TypeSafeAccountObjectID, (TypeSafeObjectID<AccountObject>)SingletonHolder.GetInstance());
            // ToArray takes a snapshot, so later changes to the trade's groups do not reach the
            // engine. No groups gives an empty array.
            parameter[CalculationInput.TradeGroupIDs.ToString()] = openTradeObject.TradeGroupObjects.Select(x => x.TypeSafeTradeGroupObjectID).ToArray();

            // A missing currency gives an empty code, not a null value.
            parameter[CalculationInput.SourceCurrencyCode.ToString()] = openTradeObject.CurrencyConversionRateObject.SourceCurrencyObject.SelectOrFallback(x => x.Code, string.Empty);
            parameter[CalculationInput.TargetCurrencyCode.ToString()] = openTradeObject.CurrencyConversionRateObject.TargetCurrencyObject.SelectOrFallback(x => x.Code, string.Empty);

            parameter[CalculationInput.TransactionDateTime.ToString()] = openTradeObject.TransactionDateTime;
            // The engine reads the trade's price from the OpenPrice key for every trade kind.
            parameter[CalculationInput.OpenPrice.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.Price;

            // An open trade has no sell list, so the whole current quantity is passed as the
            // quantity to sell, and available and sold are zero.
            parameter[CalculationInput.InitialQuantityToSell.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.Quantity;
            parameter[CalculationInput.TotalQuantityAvailable.ToString()] = decimal.Zero;
            parameter[CalculationInput.TotalQuantitySold.ToString()] = decimal.Zero;

            // Stop loss and target come from the current quantity object, not from the trade
            // itself.
            parameter[CalculationInput.InitialStopLossType.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.InitialStopLossType;
            parameter[CalculationInput.InitialStopLoss.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.InitialStopLoss;
            parameter[CalculationInput.TargetType.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.TargetType;
            parameter[CalculationInput.Target.ToString()] = openTradeObject.CurrentOpenTradeQuantityObject.Target;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeBaseObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeBaseObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    public static void WriteCloseTrade(CloseTradeBaseObject closeTradeBaseObject, UserSellQuantitiesList userSellQuantitiesList, OpenTradeBaseObject openTradeBaseObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // The open trade is cast to the type that pairs with the close trade. A mismatched pair
        // throws InvalidCastException here. A null open trade passes the cast and fails later when
        // its fields are read.
        if (closeTradeBaseObject is CloseShareTradeObject)
            PopulateParametersToPassToCalculationEngine((CloseShareTradeObject)closeTradeBaseObject, userSellQuantitiesList, (OpenShareTradeObject)openTradeBaseObject, parameters);
        else if (closeTradeBaseObject is CloseShareMarginTradeObject)
            PopulateParametersToPassToCalculationEngine((CloseShareMarginTradeObject)closeTradeBaseObject, userSellQuantitiesList, (OpenShareMarginTradeObject)openTradeBaseObject, parameters);
        else if (closeTradeBaseObject is CloseFuturesTradeObject)
            PopulateParametersToPassToCalculationEngine((CloseFuturesTradeObject)closeTradeBaseObject, userSellQuantitiesList, (OpenFuturesTradeObject)openTradeBaseObject, parameters);
        else if (closeTradeBaseObject is CloseForexTradeObject)
            PopulateParametersToPassToCalculationEngine((CloseForexTradeObject)closeTradeBaseObject, userSellQuantitiesList, (OpenForexTradeObject)openTradeBaseObject, parameters);
        else
            throw new Exception(string.Format(Translatable.UnexpectedlyReceivedAn, Translatable.Close2, closeTradeBaseObject.GetType()));
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(CloseShareTradeObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenShareTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Close trades use the close trade's currency rate and expenses. Account, groups and
        // position type come from the open trade.
        PopulateCloseTradeParametersToPassToCalculationEngine(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(CloseShareMarginTradeObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenShareMarginTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Margin values for a close come from the open trade.
        PopulateCloseTradeParametersToPassToCalculationEngine(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);
        PopulateCloseMarginTradeBaseObject(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(CloseFuturesTradeObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenFuturesTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Common, margin and then futures keys are written in that order.
        PopulateCloseTradeParametersToPassToCalculationEngine(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);
        PopulateCloseMarginTradeBaseObject(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);

        foreach (var parameter in parameters)
        {
            // Tick size and value are taken from the open trade, not the close trade.
            parameter[CalculationInput.TickSize.ToString()] = openTradeObject.TickSize;
            parameter[CalculationInput.TickValue.ToString()] = openTradeObject.TickValue;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(CloseForexTradeObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenForexTradeObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // The lot size comes from the open trade.
        PopulateCloseTradeParametersToPassToCalculationEngine(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);
        PopulateCloseMarginTradeBaseObject(closeTradeObject, userSellQuantitiesList, openTradeObject, parameters);

        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.LotSize.ToString()] = openTradeObject.LotSize;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateCloseMarginTradeBaseObject(CloseMarginTradeBaseObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenMarginTradeBaseObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        // The close trade object is not read. Margin values are copied from the open trade, with
        // the same value in both margin keys.
        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.IsFixedMargin.ToString()] = openTradeObject.IsFixedMargin;
            parameter[CalculationInput.Leverage.ToString()] = openTradeObject.LeverageOrMarginPerContract;
            parameter[CalculationInput.MarginPerContract.ToString()] = openTradeObject.LeverageOrMarginPerContract;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="closeTradeObject">The closed trade calculated.</param>
    /// <param name="userSellQuantitiesList">The user sell quantities.</param>
    /// <param name="openTradeObject">The open trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateCloseTradeParametersToPassToCalculationEngine(CloseTradeBaseObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList, OpenTradeBaseObject openTradeObject, IEnumerable<IDictionary<string, object>> parameters)
    {
        //Populate the parameters to be passed to the calculation engine for currency conversion.
        CurrencyRateWriter.WriteRate(closeTradeObject.CurrencyConversionRateObject, parameters);

        //Populate the parameters to be passed to the calculation engine for trade expenses.
        PopulateParametersToPassToCalculationEngine(closeTradeObject.TradeExpenseObjects, parameters);

        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.TradeTransactionType.ToString()] = closeTradeObject.TradeTransactionType;

            parameter[CalculationInput.MarketInstrumentType.ToString()] = closeTradeObject.InstrumentType;
            // Position type is read from the open trade. Instrument type and ticker are read from
            // the close trade.
            parameter[CalculationInput.PositionType.ToString()] = openTradeObject.PositionType;

            parameter[CalculationInput.MarketID.ToString()] = closeTradeObject.TickerBaseObject.SelectOrFallback(x => x.MarketObject.TypeSafeMarketObjectID, (TypeSafeObjectID<MarketObject>)SingletonHolder.GetInstance());
            parameter[CalculationInput.TickerKey.ToString()] = closeTradeObject.TickerBaseObject.SelectOrFallback(x => x.TickerKey, (TickerKey)SingletonHolder.GetInstance());
            // Account and groups follow the open trade, so a close is credited to the account the
            // position was opened in.
            parameter[CalculationInput.AccountID.ToString()] = openTradeObject.AccountObject.SelectOrFallback(x => x.TypeSafeAccountObjectID, (TypeSafeObjectID<AccountObject>)SingletonHolder.GetInstance());
            parameter[CalculationInput.TradeGroupIDs.ToString()] = openTradeObject.TradeGroupObjects.Select(x => x.TypeSafeTradeGroupObjectID).ToArray();

            parameter[CalculationInput.SourceCurrencyCode.ToString()] = closeTradeObject.CurrencyConversionRateObject.SourceCurrencyObject.SelectOrFallback(x => x.Code, string.Empty);
            parameter[CalculationInput.TargetCurrencyCode.ToString()] = closeTradeObject.CurrencyConversionRateObject.TargetCurrencyObject.SelectOrFallback(x => x.Code, string.Empty);

            parameter[CalculationInput.TransactionDateTime.ToString()] = closeTradeObject.TransactionDateTime;
            // The close price goes into the OpenPrice key, because the engine reads the trade
            // price from that key.
            parameter[CalculationInput.OpenPrice.ToString()] = closeTradeObject.Price;

            // All three quantities come from the user's sell list. For example, available 100,
            // sold 40 and to sell 30 are passed as they are.
            parameter[CalculationInput.InitialQuantityToSell.ToString()] = userSellQuantitiesList.TotalQuantityToSell;
            parameter[CalculationInput.TotalQuantityAvailable.ToString()] = userSellQuantitiesList.TotalQuantityAvailable;
            parameter[CalculationInput.TotalQuantitySold.ToString()] = userSellQuantitiesList.TotalQuantitySold;

            // A close carries no stop loss or target, so the types are None and the values zero.
            parameter[CalculationInput.InitialStopLossType.ToString()] = InitialStopLossOrTargetType.None;
            parameter[CalculationInput.InitialStopLoss.ToString()] = decimal.Zero;
            parameter[CalculationInput.TargetType.ToString()] = InitialStopLossOrTargetType.None;
            parameter[CalculationInput.Target.ToString()] = decimal.Zero;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="tradeBase">The trade calculated.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    public static void WriteTrade(TradeBase tradeBase, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Exact pairing matters: a subclass of ShareTrade takes the ShareTrade branch and gets no
        // margin, tick or lot values. A null trade throws NullReferenceException in the else
        // branch.
        if (tradeBase is ShareTrade)
            PopulateParametersToPassToCalculationEngine((ShareTrade)tradeBase, parameters);
        else if (tradeBase is ShareMarginTrade)
            PopulateParametersToPassToCalculationEngine((ShareMarginTrade)tradeBase, parameters);
        else if (tradeBase is FuturesMarginTrade)
            PopulateParametersToPassToCalculationEngine((FuturesMarginTrade)tradeBase, parameters);
        else if (tradeBase is ForexMarginTrade)
            PopulateParametersToPassToCalculationEngine((ForexMarginTrade)tradeBase, parameters);
        else
            throw new Exception(string.Format(Translatable.UnexpectedlyReceivedAn, Translatable.Trade, tradeBase.GetType()));
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="shareTrade">The share trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(ShareTrade shareTrade, IEnumerable<IDictionary<string, object>> parameters)
    {
        // A share trade gets only the common keys.
        PopulateTradeBaseParametersToPassToCalculationEngine(shareTrade, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="shareMarginTrade">The share margin trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(ShareMarginTrade shareMarginTrade, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Margin keys are written after the common keys.
        PopulateTradeBaseParametersToPassToCalculationEngine(shareMarginTrade, parameters);
        PopulateMarginTradeBaseObject(shareMarginTrade, parameters);

        foreach (var parameter in parameters)
        { }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="futuresTrade">The futures trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(FuturesMarginTrade futuresTrade, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Futures keys are written last. A missing tick value becomes its default through
        // ValueOrDefault.
        PopulateTradeBaseParametersToPassToCalculationEngine(futuresTrade, parameters);
        PopulateMarginTradeBaseObject(futuresTrade, parameters);

        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.TickSize.ToString()] = futuresTrade.TickSize;
            // A missing tick value is passed as its default, not left out.
            parameter[CalculationInput.TickValue.ToString()] = futuresTrade.TickValue.ValueOrDefault;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="forexTrade">The forex trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(ForexMarginTrade forexTrade, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Forex adds the lot size after the margin keys.
        PopulateTradeBaseParametersToPassToCalculationEngine(forexTrade, parameters);
        PopulateMarginTradeBaseObject(forexTrade, parameters);

        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.LotSize.ToString()] = forexTrade.LotSize;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="marginTradeBase">The margin trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateMarginTradeBaseObject(MarginTradeBase marginTradeBase, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Only one of the two margin keys carries a value. For example, fixed margin with 500 per
        // contract gives Leverage 0 and MarginPerContract 500. Otherwise leverage 10 gives
        // Leverage 10 and MarginPerContract 0.
        foreach (var parameter in parameters)
        {
            parameter[CalculationInput.IsFixedMargin.ToString()] = marginTradeBase.IsFixedMargin;
            if (marginTradeBase.IsFixedMargin)
            {
                parameter[CalculationInput.Leverage.ToString()] = decimal.Zero;
                // A missing margin per contract becomes its default.
                parameter[CalculationInput.MarginPerContract.ToString()] = marginTradeBase.MarginPerContract.ValueOrDefault;
            }
            else
            {
                parameter[CalculationInput.Leverage.ToString()] = marginTradeBase.Leverage;
                parameter[CalculationInput.MarginPerContract.ToString()] = decimal.Zero;
            }
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="tradeBase">The trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateTradeBaseParametersToPassToCalculationEngine(TradeBase tradeBase, IEnumerable<IDictionary<string, object>> parameters)
    {
        //Populate the parameters to be passed to the calculation engine for currency conversion.
        if (tradeBase.IsSold)
            CurrencyRateWriter.WriteRate(tradeBase.SelectedSellCurrencyConversionRate, parameters);
        else
            CurrencyRateWriter.WriteRate(tradeBase.BuyCurrencyConversionRate, parameters);

        //Populate the parameters to be passed to the calculation engine for trade expenses.
        PopulateParametersToPassToCalculationEngine(tradeBase.BuyTradeExpenses, parameters);

        // A sold trade takes the sell rate, but the expenses are always the buy expenses.
        foreach (var parameter in parameters)
        {
            // The side decides the transaction type, account, date and price together. Sold uses
            // the credit account with the sell date and price. Bought uses the debit account with
            // the buy date and price.
            if (tradeBase.IsSold)
            {
                parameter[CalculationInput.TradeTransactionType.ToString()] = TradeTransactionType.Sell;
                // No fallback is used on this path: a missing account, market or ticker throws
                // NullReferenceException here or below.
                parameter[CalculationInput.AccountID.ToString()] = tradeBase.CreditAccount.AccountObject.TypeSafeAccountObjectID;

                parameter[CalculationInput.TransactionDateTime.ToString()] = tradeBase.SelectedSellDateTime;
                // A missing price becomes its default.
                parameter[CalculationInput.OpenPrice.ToString()] = tradeBase.SelectedSellPrice.ValueOrDefault;
            }
            else
            {
                parameter[CalculationInput.TradeTransactionType.ToString()] = TradeTransactionType.Buy;
                parameter[CalculationInput.AccountID.ToString()] = tradeBase.DebitAccount.AccountObject.TypeSafeAccountObjectID;

                parameter[CalculationInput.TransactionDateTime.ToString()] = tradeBase.BuyDateTime;
                parameter[CalculationInput.OpenPrice.ToString()] = tradeBase.BuyPrice.ValueOrDefault;
            }

            // These keys do not depend on the side.
            parameter[CalculationInput.MarketInstrumentType.ToString()] = tradeBase.InstrumentType;
            parameter[CalculationInput.PositionType.ToString()] = tradeBase.PositionType;

            parameter[CalculationInput.MarketID.ToString()] = tradeBase.Ticker.Market.MarketObject.TypeSafeMarketObjectID;
            parameter[CalculationInput.TickerKey.ToString()] = tradeBase.Ticker.TickerBaseObject.TickerKey;
            // Group IDs are snapshotted as an array. No groups gives an empty array.
            parameter[CalculationInput.TradeGroupIDs.ToString()] = tradeBase.TradeGroups.BusinessModels.Select(x => x.TradeGroupObject.TypeSafeTradeGroupObjectID).ToArray();

            // The full trade quantity is passed as the quantity to sell. Available and sold are
            // zero, as for open trades.
            parameter[CalculationInput.InitialQuantityToSell.ToString()] = tradeBase.Quantity;
            parameter[CalculationInput.TotalQuantityAvailable.ToString()] = decimal.Zero;
            parameter[CalculationInput.TotalQuantitySold.ToString()] = decimal.Zero;

            // Stop loss and target are passed as they stand on the trade for both sides.
            parameter[CalculationInput.InitialStopLossType.ToString()] = tradeBase.InitialStopLossType;
            parameter[CalculationInput.InitialStopLoss.ToString()] = tradeBase.InitialStopLoss;
            parameter[CalculationInput.TargetType.ToString()] = tradeBase.TargetType;
            parameter[CalculationInput.Target.ToString()] = tradeBase.Target;
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="tradeExpenses">The trade expenses used to calculate a trade.</param>
    /// <param name="outputFieldFormulasList">The formulas we populate with trade expenses.</param>
    public static void WriteTradeExpenseParameters(IEnumerable<TradeExpenseObject> tradeExpenses, OutputFieldFormulasList outputFieldFormulasList)
    {
        // The totals are gathered in one scratch dictionary and then copied into every output
        // formula.
        var dictionary = new Dictionary<string, object>();
        PopulateParametersToPassToCalculationEngine(tradeExpenses, dictionary.ToSingleEnumerable());

        // Each key is set in all formulas, so every formula sees the same expense totals.
        foreach (var keyValuePair in dictionary)
            outputFieldFormulasList.SetParameterInAllOutputFieldFormulas(keyValuePair.Key, keyValuePair.Value);
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="tradeExpenses">The trade expenses used to calculate a trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(IEnumerable<TradeExpenseObject> tradeExpenses, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Every dictionary gets the same four totals. An empty expense list gives zero for each.
        foreach (var parameter in parameters)
        {
            // The grand total counts every expense. The three totals below count only Margin,
            // Brokerage and Other. For example, Margin 10, Brokerage 5 and Other 2 give a total of
            // 17 and 10, 5 and 2 as the split totals.
            parameter[CalculationInput.BuyTradeExpensesTotal.ToString()] = tradeExpenses.Aggregate(decimal.Zero, (total, expense) => total + expense.Amount);
            parameter[CalculationInput.BuyTradeExpensesMarginTotal.ToString()] = tradeExpenses.Where(x => x.TradeExpenseType == TradeExpenseType.Margin).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount);
            parameter[CalculationInput.BuyTradeExpensesBrokerageTotal.ToString()] = tradeExpenses.Where(x => x.TradeExpenseType == TradeExpenseType.Brokerage).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount);
            // The Other kind is written to the miscellaneous key.
            parameter[CalculationInput.BuyTradeExpensesMiscellaneousTotal.ToString()] = tradeExpenses.Where(x => x.TradeExpenseType == TradeExpenseType.Other).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount);
        }
    }

    /// <summary>
    /// Used to populate all the parameters to be passed to the calculation engine.
    /// </summary>
    /// <param name="tradeExpenses">The trade expenses used to calculate a trade.</param>
    /// <param name="parameters">The parameters to be passed to calculation engine.</param>
    private static void PopulateParametersToPassToCalculationEngine(TradeExpenseList tradeExpenses, IEnumerable<IDictionary<string, object>> parameters)
    {
        // Same four totals as the list overload, read from the business models.
        foreach (var parameter in parameters)
        {
            // The grand total sums Amount with a cast. The three per-kind totals use
            // ValueOrDefault.
            parameter[CalculationInput.BuyTradeExpensesTotal.ToString()] = tradeExpenses.BusinessModels.Aggregate(decimal.Zero, (total, expense) => (decimal)(total + expense.Amount));
            // A missing amount counts as its default in each per-kind total.
            parameter[CalculationInput.BuyTradeExpensesMarginTotal.ToString()] = tradeExpenses.BusinessModels.Where(x => x.TradeExpenseType == TradeExpenseType.Margin).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount.ValueOrDefault);
            parameter[CalculationInput.BuyTradeExpensesBrokerageTotal.ToString()] = tradeExpenses.BusinessModels.Where(x => x.TradeExpenseType == TradeExpenseType.Brokerage).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount.ValueOrDefault);
            parameter[CalculationInput.BuyTradeExpensesMiscellaneousTotal.ToString()] = tradeExpenses.BusinessModels.Where(x => x.TradeExpenseType == TradeExpenseType.Other).Aggregate(decimal.Zero, (total, expense) => total + expense.Amount.ValueOrDefault);
        }
    }
}

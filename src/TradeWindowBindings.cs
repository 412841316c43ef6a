/*
 * Keeps an open-trade window's output-formula parameters and currencies in step with the trade
 * being edited. Each static method takes an IOpenTradeWindow, and the two Link methods register
 * handlers on a PropertyChangedLinks. LinkOpenTradeProperties builds the filtered
 * OutputFieldFormulas list when an instrument formula is chosen, and passes the ticker's currency
 * to the trade and its expenses. LinkTradeExpenseProperties copies each edited trade field into
 * every output formula under a fixed parameter name, and all of its conditions need
 * OutputFieldFormulas, which only the instrument-formula handler assigns. ApplyDefaultAccounts
 * seeds defaults from the session user, and RecalculateTradeExpenses validates the trade before
 * regenerating expense formulas.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;

public sealed class TradeWindowBindings
{
    /// <summary>
    /// Copies the session user's default account and default brokerage formula onto the trade being
    /// opened, overwriting whatever was set before.
    /// </summary>
    public static void ApplyDefaultAccounts(IOpenTradeWindow that)
    {
        that.OpenTradeBaseObject.AccountObject = that.This.Session.UserObject.DefaultAccountObject;
        that.OpenTradeBaseObject.BrokerageFormulaObject = that.This.Session.UserObject.DefaultBrokerageFormulaObject;
    }

    /// <summary>
    /// Registers two handlers: one rebuilds OutputFieldFormulas when the selected instrument
    /// formula changes, the other spreads the ticker's currency to the trade's conversion rate, its
    /// expenses and the currency state.
    /// </summary>
    public static void LinkOpenTradeProperties(PropertyChangedLinks links, IOpenTradeWindow that)
    {
        // SelectedInstrumentFormulaObject -> OutputFieldFormulas
        links.SubscribeLazy(that, x => x.SelectedInstrumentFormulaObject
            , () => that.SelectedInstrumentFormulaObject != null
            , () =>
            {
                // Filters are added and applied before BusinessModels is read below, so only
                // enabled formulas receive the open-trade parameters.
                var filter = new OutputFieldFormulasList(that.BusinessModelState, that.SelectedInstrumentFormulaObject);
                filter.AddWhereEnabledEqualsFilter(true);
                filter.ApplyFilters();

                // The write is wrapped in a Begin/End pair, as the expense write is; keep the two
                // calls paired if this block changes.
                filter.BeginParameterUpdate();
                var openTradeParameters = filter.BusinessModels.Select(x => x.Parameters);
                TradeDictionaryWriter.WriteOpenTrade(that.OpenTradeBaseObject, openTradeParameters);
                filter.EndParameterUpdate();

                // Assigned only after the parameters are written, so handlers whose conditions
                // test OutputFieldFormulas != null find a list that already holds the open-trade
                // values.
                that.OutputFieldFormulas = filter;
            }
        );

        // TradeObject.TickerBaseObject -> currency of the trade and its expenses
        links.SubscribeLazy(that.OpenTradeBaseObject, x => x.TickerBaseObject
            , () =>
            {
                // A null ticker skips the propagation but still reaches the state update below,
                // which then receives null.
                if (that.OpenTradeBaseObject.TickerBaseObject != null)
                {
                    CurrencyObject tradeCurrency = that.OpenTradeBaseObject.TickerBaseObject.CurrencyObject;
                    that.OpenTradeBaseObject.CurrencyConversionRateObject.SourceCurrencyObject = tradeCurrency;
                    foreach (TradeExpenseObject tradeExpense in that.TradeExpensesSession.DatabaseModelObjectCollection)
                    {
                        // Expenses flagged IsCurrencyDifferent keep their own currency, but every
                        // expense gets the trade currency as its conversion target. Example: with
                        // a USD ticker, a flagged EUR expense stays EUR and converts EUR to USD,
                        // while an unflagged one becomes USD.
                        if (!tradeExpense.IsCurrencyDifferent)
                        {
                            tradeExpense.CurrencyObject = tradeCurrency;
                        }

                        tradeExpense.ToTradeCurrencyCurrencyConversionRateObject.TargetCurrencyObject = tradeCurrency;
                    }
                }

                // SelectOrDefault is chained so that a missing TradeObject or a missing ticker
                // yields null instead of throwing.
                that.CurrencyState.TradeState.CurrencyObject = ChainExtensions.SelectOrDefault(
                    ChainExtensions.SelectOrDefault(that.TradeObject, x => x.TickerBaseObject)
                    , x => x.CurrencyObject);
            }
        );
    }

    /// <summary>
    /// Registers one handler per trade input, and each writes a value into all output formulas.
    /// Every condition includes OutputFieldFormulas != null because each action dereferences it
    /// before the instrument formula has been chosen.
    /// </summary>
    public static void LinkTradeExpenseProperties(PropertyChangedLinks links, IOpenTradeWindow that)
    {
        // TradeExpensesSession items -> OutputFieldFormulas parameters
        links.Subscribe(that.TradeExpensesSession, x => EnumerableExtensions.Reduce(x.DatabaseModelObjectCollection)
            , () => that.OutputFieldFormulas != null
            , () =>
            {
                // Pending expenses are excluded, so only non-pending ones become formula
                // parameters.
                IEnumerable<TradeExpenseObject> expenses = that.TradeExpensesSession.DatabaseModelObjectCollection
                    .Where(x => !x.IsPending);

                that.OutputFieldFormulas.BeginParameterUpdate();
                TradeDictionaryWriter.WriteTradeExpenseParameters(expenses, that.OutputFieldFormulas);
                that.OutputFieldFormulas.EndParameterUpdate();
            }
        );

        // SelectedMarketObject -> OutputFieldFormula.Parameters["instrumentMarketID"]
        links.SubscribeLazy(that, x => x.SelectedMarketObject
            , () => that.SelectedMarketObject != null && that.OutputFieldFormulas != null
            , () =>
            {
                // The parameter receives the typed market ID rather than the market object itself.
                TypeSafeObjectID<MarketObject> marketObjectID = that.SelectedMarketObject.TypeSafeMarketObjectID;
                that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("instrumentMarketID", marketObjectID);
            }
        );

        // TradeObject.TickerBaseObject -> OutputFieldFormula.Parameters["instrumentKey"]
        links.SubscribeLazy(that.OpenTradeBaseObject, x => x.TickerBaseObject
            , () => that.OpenTradeBaseObject.TickerBaseObject != null && that.OutputFieldFormulas != null
            , () =>
            {
                var tickerKey = that.OpenTradeBaseObject.TickerBaseObject.TickerKey;
                that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("instrumentKey", tickerKey);
            }
        );

        // TradeObject.AccountObject -> OutputFieldFormula.Parameters["accountID"]
        links.SubscribeLazy(that.OpenTradeBaseObject, x => x.AccountObject
            , () => that.OpenTradeBaseObject.AccountObject != null && that.OutputFieldFormulas != null
            , () =>
            {
                var accountID = that.OpenTradeBaseObject.AccountObject.TypeSafeAccountObjectID;
                that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("accountID", accountID);
            }
        );

        // TradeObject.TradeGroupObjects -> OutputFieldFormula.Parameters["tradeGroups"]
        links.Subscribe(that.OpenTradeBaseObject, x => EnumerableExtensions.Reduce(x.TradeGroupObjects)
            , () => that.OutputFieldFormulas != null
            , () =>
            {
                // ToArray stores a fixed list of group IDs as the parameter; with no groups it is
                // an empty array, not null.
                var tradeGroupsList = that.OpenTradeBaseObject.TradeGroupObjects
                    .Select(x => x.TypeSafeTradeGroupObjectID)
                    .ToArray();
                that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("tradeGroups", tradeGroupsList);
            }
        );

        // TradeObject.CurrencyConversionRateObject.ConversionRate -> OutputFieldFormula.Parameters["fxRate"]
        links.SubscribeLazy(that.OpenTradeBaseObject.CurrencyConversionRateObject, x => x.ConversionRate
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("fxRate", that.OpenTradeBaseObject.CurrencyConversionRateObject.ConversionRate)
        );

        // TradeObject.TransactionDateTime -> OutputFieldFormula.Parameters["currentDateTime"]
        links.SubscribeLazy(that.OpenTradeBaseObject, x => x.TransactionDateTime
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("currentDateTime", that.OpenTradeBaseObject.TransactionDateTime)
        );

        // TradeObject.CurrentOpenTradeQuantityObject -> OutputFieldFormula.Parameters
        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.Price
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("price", that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Price)
        );

        // Each field of the quantity object maps to its own parameter name, such as "price",
        // "tradeQuantity" or "target". These string keys are the only link between a field and the
        // matching formula parameter, so keep them unchanged.
        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.Quantity
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("tradeQuantity",
                that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Quantity)
        );

        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.InitialStopLossType
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("initialStopLossType"
                , that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLossType)
        );

        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.InitialStopLoss
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("initialStopLoss"
                , that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLoss)
        );

        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.TargetType
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("targetType"
                , that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.TargetType)
        );

        links.SubscribeLazy(that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject, x => x.Target
            , () => that.OutputFieldFormulas != null
            , () => that.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("target", that.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Target)
        );
    }

    /// <summary>
    /// Works only when both a brokerage formula and a ticker pass ValidationDialogs, which takes
    /// the window; if either check fails, the method does nothing more.
    /// </summary>
    public static void RecalculateTradeExpenses(IOpenTradeWindow that)
    {
        if (ValidationDialogs.ValidateObject(that.This, that.OpenTradeBaseObject.BrokerageFormulaObject)
            && ValidationDialogs.ValidateObject(that.This, that.OpenTradeBaseObject.TickerBaseObject))
        {
            // Duplicate expense names stop the recalculation and lead to ShowErrorMessage instead.
            if (!TradeWindowHelpers.HasDuplicateExpenseNames(that.TradeExpensesSession.DatabaseModelObjectCollection))
            {
                // A new dictionary is wrapped as a one-element sequence so that WriteOpenTrade
                // fills it with the trade's values. Those values then serve as the global
                // parameters for every expense formula of the brokerage formula.
                var globalFormulaParameters = new Dictionary<string, object>();
                TradeRowExporter.WriteOpenTrade(that.OpenTradeBaseObject, SequenceExtensions.ToSingleEnumerable(globalFormulaParameters));

                // The conversion-rate object is passed in the trailing object array alongside the
                // session and the global parameters.
                TradeWindowHelpers.UpdateTradeExpenseFormulas(
                    that.This, that.This.PortfolioManagerState
                    , that.OpenTradeBaseObject.BrokerageFormulaObject.TradeExpenseFormulaObjects
                    , that.TradeExpensesSession, globalFormulaParameters
                    , new object[] { that.OpenTradeBaseObject.CurrencyConversionRateObject });
                // Returning here keeps the success path from reaching the error message below.
                return;
            }

            // Reached only when validation passed but the expense names contain duplicates.
            TradeWindowHelpers.ShowErrorMessage(that.This);
        }
    }
}

/*
 * Wires a close-trade window so that formula parameters follow its fields. Choosing an instrument
 * formula builds the list of enabled output field formulas, seeds their parameter dictionaries
 * from the close trade, the sell quantities and the open trade, and stores the list on the window.
 * The other links then push quantity, conversion rate, transaction time and price changes into
 * every formula in that list. Submission writes the trade into a fresh dictionary and hands it to
 * the expense formula update, unless expense names repeat.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;

/// <summary>
/// Links the fields of a close trade window to the parameters of its output field formulas.
/// </summary>
public sealed class CloseTradeWindowBinder
{
    public static void BindSelectedInstrumentFormula(PropertyChangedLinks links, ICloseTradeWindow window)
    {
        // The guard lambda skips building while no instrument formula is selected.
        links.SubscribeLazy(window, tradeWindow => tradeWindow.SelectedInstrumentFormulaObject,
            () => window.SelectedInstrumentFormulaObject != null,
            () =>
            {
                OutputFieldFormulasList outputFieldFormulas = new OutputFieldFormulasList(window.BusinessModelState, window.SelectedInstrumentFormulaObject);
                outputFieldFormulas.AddWhereEnabledEqualsFilter(true);
                outputFieldFormulas.ApplyFilters();

                IEnumerable<IDictionary<string, object>> parameters = outputFieldFormulas.BusinessModels.Select(formula => formula.Parameters);
                // Parameters are written before the list is assigned on the next line, so the
                // links guarded on OutputFieldFormulas only ever reach a list that is already
                // seeded.
                TradeDictionaryWriter.WriteCloseTrade(window.CloseTradeBaseObject, window.UserSellQuantitiesList, window.OpenTradeBaseObject, parameters);
                window.OutputFieldFormulas = outputFieldFormulas;
            });
    }

    public static void BindCloseTradeQuantities(PropertyChangedLinks links, ICloseTradeWindow window)
    {
        // Every link in this method guards on OutputFieldFormulas being non-null. In this class
        // that property is set only by the action in BindSelectedInstrumentFormula.
        links.SubscribeLazy(window.UserSellQuantitiesList, quantities => quantities.TotalQuantityToSell,
            () => window.OutputFieldFormulas != null,
            () =>
            {
                // The sold and to-sell writes sit between BeginParameterUpdate and
                // EndParameterUpdate as one update.
                window.OutputFieldFormulas.BeginParameterUpdate();
                window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467529712), window.UserSellQuantitiesList.TotalQuantitySold);
                window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467415430), window.UserSellQuantitiesList.TotalQuantityToSell);
                window.OutputFieldFormulas.EndParameterUpdate();
            });

        // This link watches TotalQuantityAvailable, so the available quantity is refreshed
        // whenever it changes.
        links.SubscribeLazy(window.UserSellQuantitiesList, quantities => quantities.TotalQuantityAvailable,
            () => window.OutputFieldFormulas != null,
            () =>
            {
                window.OutputFieldFormulas.BeginParameterUpdate();
                window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467529720), window.UserSellQuantitiesList.TotalQuantityAvailable);
                // The to-sell quantity is rewritten here as well, inside the same update bracket
                // as the available quantity.
                window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467415430), window.UserSellQuantitiesList.TotalQuantityToSell);
                window.OutputFieldFormulas.EndParameterUpdate();
            });

        // Conversion rate, transaction time and price each set a single parameter with no update
        // bracket.
        links.SubscribeLazy(window.CloseTradeBaseObject.CurrencyConversionRateObject, rate => rate.ConversionRate,
            () => window.OutputFieldFormulas != null,
            () => window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467425657), window.CloseTradeBaseObject.CurrencyConversionRateObject.ConversionRate));

        links.SubscribeLazy(window.CloseTradeBaseObject, trade => trade.TransactionDateTime,
            () => window.OutputFieldFormulas != null,
            () => window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467423990), window.CloseTradeBaseObject.TransactionDateTime));

        links.SubscribeLazy(window.CloseTradeBaseObject, trade => trade.Price,
            () => window.OutputFieldFormulas != null,
            () => window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467425653), window.CloseTradeBaseObject.Price));
    }

    public static void SubmitCloseTrade(ICloseTradeWindow window)
    {
        // Expense formulas are updated only when the expense names in the session are distinct.
        // Otherwise an error message is shown and nothing is written.
        if (!TradeWindowHelpers.HasDuplicateExpenseNames(window.TradeExpensesSession.DatabaseModelObjectCollection))
        {
            Dictionary<string, object> tradeValues = new Dictionary<string, object>();
            // The empty dictionary is wrapped as a one-item sequence so the writer fills it. It
            // then carries the trade values into the expense formula update.
            TradeRowExporter.WriteCloseTrade(window.CloseTradeBaseObject, window.UserSellQuantitiesList, window.OpenTradeBaseObject, SequenceExtensions.ToSingleEnumerable(tradeValues));
            // Expense formulas come from the open trade's brokerage formula. The close trade's
            // conversion rate object is passed as the extra argument.
            TradeWindowHelpers.UpdateTradeExpenseFormulas(window.This, window.This.PortfolioManagerState, window.OpenTradeBaseObject.BrokerageFormulaObject.TradeExpenseFormulaObjects, window.TradeExpensesSession, tradeValues, new object[] { window.CloseTradeBaseObject.CurrencyConversionRateObject });
            return;
        }

        TradeWindowHelpers.ShowErrorMessage(window.This);
    }
}

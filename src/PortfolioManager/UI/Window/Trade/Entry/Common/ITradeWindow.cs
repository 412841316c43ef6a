/*
 * Shared contract for trade entry windows, with property-change notification. It exposes the
 * trade, the selected expense and the expense collection, the instrument formula and output field
 * formulas, and holders for currency and interface state.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using System.ComponentModel;
using Views;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface ITradeWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Exposes the window as a ManagerWindowBase.
        /// </summary>
        ManagerWindowBase This { get; }

        ITradeObject                       TradeObject { get; }
        TradeExpenseObject                  SelectedTradeExpenseObject { get; }
        IObjectCollection<TradeExpenseObject>  TradeExpensesSession { get; }
        InstrumentFormulaObject             SelectedInstrumentFormulaObject { get; set; }
        OutputFieldFormulasList             OutputFieldFormulas { get; set; }
        TradeViewModel                      CurrencyState { get; }
        TradeStateHolder                    UserInterfaceState { get; }
    }
}

/*
 * View control for a final imported trade expense. It exposes the ImportTradeExpense with its
 * currency state and interface state, plus change notification.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using System.ComponentModel;

namespace PortfolioManager.UI.Window.ImportTransaction.Common
{
    public interface IFinalImportTradeExpenseDetailViewControl : INotifyPropertyChanged
    {
        ImportTradeExpense           ImportTradeExpense { get; }
        TradeViewModel               CurrencyState { get; }
        TradeStateHolder             UserInterfaceState { get; }
    }
}

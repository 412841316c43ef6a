/*
 * Source of a TradeExpense that raises property-change events.
 */
using System.ComponentModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

public interface ITradeExpenseSource : INotifyPropertyChanged
{
    TradeExpense TradeExpense { get; }
}

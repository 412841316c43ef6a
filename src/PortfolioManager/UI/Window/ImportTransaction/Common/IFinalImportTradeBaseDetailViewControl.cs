/*
 * View control for a final imported trade. It exposes the ImportTradeBase together with its
 * TradeViewModel currency state and TradeStateHolder interface state, plus change notification.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using System.ComponentModel;

namespace PortfolioManager.UI.Window.ImportTransaction.Common
{
    public interface IFinalImportTradeBaseDetailViewControl : INotifyPropertyChanged
    {
        ImportTradeBase           ImportTradeBase { get; }
        TradeViewModel            CurrencyState { get; }
        TradeStateHolder          UserInterfaceState { get; }
    }
}

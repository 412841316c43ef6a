/*
 * Raises property changes and exposes an intermediate import trade model.
 */
using System.ComponentModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

public interface ITradeSource : INotifyPropertyChanged {
    TradeBase TradeBase { get; }
}

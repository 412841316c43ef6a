/*
 * View model for an open share trade that raises property-change events and exposes its window and
 * a currency-rate switch.
 */
using System.ComponentModel;
using PortfolioManager.DatabaseModel;
using Views;

public interface IOpenShareTradeViewModel : INotifyPropertyChanged
{
    ManagerWindowBase This { get; }
    OpenShareTradeObject OpenShareTradeObject { get; }
    bool IsCurrencyConversionRateEnabled { get; set; }
}

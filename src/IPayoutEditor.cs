/*
 * Payout editor that raises property changes, exposes its view model and payout record, and has a
 * settable conversion description and a flag for the rate text box's enabled state.
 */
using System.ComponentModel;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface IPayoutEditor<T0> : INotifyPropertyChanged where T0 : IReferenceDataListener {
    PortfolioViewModelBase<T0> This { get; }
    PayoutObject PayoutObject { get; }
    string CurrencyConversionDescription { get; set; }
    bool IsCurrencyConversionRateTextBoxEnabled { get; set; }
}

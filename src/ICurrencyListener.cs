using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

/// <summary>
/// Receives the loaded currency collection.
/// </summary>
public interface ICurrencyListener : IView {
    void OnCurrenciesLoaded(IObjectCollection<CurrencyObject> objs);
    // The currency editors close their window when done; the listeners are windows.
    void Close();
}

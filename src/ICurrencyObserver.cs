/*
 * View callback that receives the collection of loaded currency objects.
 */
using PortfolioManager.DatabaseModel;

public interface ICurrencyObserver : IView
{
    void OnCurrenciesLoaded(IObjectCollection<CurrencyObject> currencies);
}

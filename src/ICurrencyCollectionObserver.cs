/*
 * View callback told when currency objects are added to a collection or removed from a set.
 */
using PortfolioManager.DatabaseModel;

public interface ICurrencyCollectionObserver : IView
{
    void OnCurrenciesAdded(IObjectCollection<CurrencyObject> currencies);
    void OnCurrenciesRemoved(IPersistentObjectSet<CurrencyObject> currencies);
}

using PortfolioManager.DatabaseModel;

/// <summary>
/// Called when currencies are added or removed.
/// </summary>
public interface ICurrencyCollectionObserver : IViewHost2
{
    void OnCurrenciesAdded(IObjectCollection<CurrencyObject> currencies);
    void OnCurrenciesRemoved(IPersistentObjectSet<CurrencyObject> currencies);
}

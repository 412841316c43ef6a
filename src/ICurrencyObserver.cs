using PortfolioManager.DatabaseModel;

/// <summary>
/// Called once currencies have been loaded.
/// </summary>
public interface ICurrencyObserver : IViewHost2
{
    void OnCurrenciesLoaded(IObjectCollection<CurrencyObject> currencies);
}

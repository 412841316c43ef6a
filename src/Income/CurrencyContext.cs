/// <summary>
/// The new-market window as its currency selector sees it: it is handed the currencies to choose
/// from once they are loaded.
/// </summary>
public interface CurrencyContext : ICurrencyObserver
{
}

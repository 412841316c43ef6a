/// <summary>
/// The edit-market window as its editor sees it: it is handed the currencies to choose from once
/// they are loaded, and closes when the editor refreshes it.
/// </summary>
public interface IMarketView : ICurrencyObserver
{
}

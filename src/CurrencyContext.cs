/// <summary>
/// The new-market window as its editor sees it: it takes the currency list the editor loads and
/// closes when the editor is done.
/// </summary>
public interface CurrencyContext : ICurrencyListener
{
}

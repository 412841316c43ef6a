/*
 * Currency editor page that passes the currency set's session and current item to its base, then
 * selects the culture matching the currency's culture name, or a default culture.
 */
using PortfolioManager.DatabaseModel;

public sealed class CurrencyPage : CurrencyEditorBase<IEditableEntity>
{
    private readonly IPersistentObjectSet<CurrencyObject> currencies;

    public CurrencyPage(IEditableEntity view, IPersistentObjectSet<CurrencyObject> currencies)
        : base(view, currencies.GetSession(), currencies.Current())
    {
        this.currencies = currencies;
        SelectedCultureInfo = CultureHelper.GetCultureOrDefault(CurrencyObject.CultureName);
    }

    public override string Title
    {
        get { return ResourceStrings.GetMessage(-467477326); }
    }
}

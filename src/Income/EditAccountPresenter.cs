using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The edit-account window's view model: it edits the account the set is on, with the session's
/// currencies to choose from, and logs the changes saved.
/// </summary>
public sealed class EditAccountPresenter : AccountEditorViewModel<IAccountView>
{
    private readonly IPersistentObjectSet<AccountObject> accountObjects;
    private readonly ModelChangeLogger<AccountObject> accountChangeLogger;

    public EditAccountPresenter(IAccountView view, UserSession userSession, IPersistentObjectSet<AccountObject> accountObjects)
        : base(view, userSession, accountObjects.GetSession(), accountObjects.Current())
    {
        this.accountObjects = accountObjects;
        accountChangeLogger = AccountManager.CreateAccountFilter(Session.UserObject, accountObjects);
    }

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;
}

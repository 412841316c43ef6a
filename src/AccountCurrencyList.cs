/*
 * Builds an account editor view model over an account collection. The base constructor gets the
 * collection's session and an account looked up from it. A change logger is then created for the
 * session's user over the same collection. Currencies come read-only from the session's tags.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using System;

public sealed class AccountCurrencyList : AccountEditorViewModel<IAccountEditor> {
    readonly IObjectCollection<AccountObject> accountObjects;
    readonly ModelChangeLogger<AccountObject> accountChangeLogger;
    public AccountCurrencyList(IAccountEditor accountEditor, UserSession userSession, IObjectCollection<AccountObject> accountObjects) : base(accountEditor, userSession, accountObjects.GetSession(), GetDefaultAccount(accountObjects)) {
        this.accountObjects = accountObjects;
        accountChangeLogger = AccountManager.CreateAccountFilter(Session.UserObject, this.accountObjects);
    }

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

    /// <summary>
    /// This is static because it runs inside the base constructor call, before any instance field
    /// is assigned.
    /// </summary>
    private static AccountObject GetDefaultAccount(IObjectCollection<AccountObject> accountObjects) {
        var accountObject = accountObjects.GetByKeys<AccountObject>(Array.Empty<object>());
        return accountObject;
    }
}

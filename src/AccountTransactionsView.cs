using System;

using PortfolioManager.DatabaseModel;
using PortfolioManager.Helpers;
using PortfolioManager.Properties;

/// <summary>
/// Handle the grid of account transactions and the interaction with the UI elements
/// </summary>
public sealed class AccountTransactionsView : TransactionEditViewModel<IMainController>
{
    private readonly IObjectCollection<AccountTransactionObject> _accountTransactionObjectCollection;
    private readonly ModelChangeLogger<AccountTransactionObject> _readOnlyAccountTransactionObjectCollection;

    public AccountTransactionsView(IMainController mainController, UserSession userSession, IObjectCollection<AccountTransactionObject> accountTransactionObjectCollection)
    : base(mainController, userSession, accountTransactionObjectCollection.GetSession(), GetPrototype(accountTransactionObjectCollection))
    {
        this._accountTransactionObjectCollection = accountTransactionObjectCollection;
        // Session is set by the base constructor, which is why this field can only be filled after
        // base(...) has run.
        this._readOnlyAccountTransactionObjectCollection = AccountTransactionList.CreateTransactionSource(Session.UserObject, this._accountTransactionObjectCollection);
    }

    #region Private methods

    /// <summary>
    /// Get the account transaction object to use as a prototype
    /// </summary>
    /// <param name="accountTransactionObjectCollection">Account transaction object collection</param>
    /// <returns>A prototype for new account transaction object</returns>
    private static AccountTransactionObject GetPrototype(IObjectCollection<AccountTransactionObject> accountTransactionObjectCollection)
    {
        // An empty key array asks the collection for an object that has no key values, used as the
        // template for new rows.
        return accountTransactionObjectCollection.GetByKeys<AccountTransactionObject>(Array.Empty<object>());
    }

    #endregion // Private methods

    #region Overridden methods

    /// <summary>
    /// Return the title of the grid
    /// </summary>
    public override string Title => nameof(Resources.ACCOUNT_TRANSACTIONS_GRID_VIEW_PANEL_TITLE).LookupLocalizedValue();

    #endregion
}

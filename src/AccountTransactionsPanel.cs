/*
 * Backs the editable grid of hypothetical trades. The constructor hands the host, the user
 * session, and the collection's session and current object to the base edit view model. It then
 * keeps the collection along with a change-logging transaction source built from it, and the title
 * is looked up as a localized value by its resource key name.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Helpers;
using PortfolioManager.Properties;

/// <summary>
/// Handle the grid of hypothetical trades and the interaction with the UI elements
/// </summary>
public sealed class AccountTransactionsPanel : TransactionEditViewModel<IAccountTransactionEditorHost>
{
    private readonly IPersistentObjectSet<AccountTransactionObject> _accountTransactionObjectCollection;
    private readonly ModelChangeLogger<AccountTransactionObject> _readOnlyAccountTransactionObjectCollection;

    public AccountTransactionsPanel(IAccountTransactionEditorHost viewHost, UserSession userSession, IPersistentObjectSet<AccountTransactionObject> accountTransactionObjectCollection)
    : base(viewHost, userSession, accountTransactionObjectCollection.GetSession(), accountTransactionObjectCollection.Current())
    {
        this._accountTransactionObjectCollection = accountTransactionObjectCollection;
        // The transaction source is built from the session's user object over the same collection
        // whose session and current object went to the base constructor.
        this._readOnlyAccountTransactionObjectCollection = AccountTransactionList.CreateTransactionSource(Session.UserObject, this._accountTransactionObjectCollection);
    }

    #region Overridden methods

    /// <summary>
    /// Return the title of the grid
    /// </summary>
    public override string Title => nameof(Resources.HYPOTHETICAL_TRADES_GRID_VIEW_PANEL_TITLE).LookupLocalizedValue();

    #endregion
}

using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Account;

namespace Views
{
    /// <summary>
    /// The accounts list of AccountsPresenter (new, edit, delete, default, transactions), opened
    /// from the main menu. The window holds the presenter as its data context and opens the new
    /// account, edit account and account transactions windows it asks for.
    /// </summary>
    [ViewName("Accounts")]
    public sealed partial class AccountsWindow : TradingDialogs, IAccountObserver
    {
        private readonly AccountsPresenter presenter;

        public AccountsWindow(UserSession session)
        {
            InitializeComponent();
            presenter = new AccountsPresenter(this, session);
            DataContext = GetPresenter();
        }

        public AccountsPresenter GetPresenter()
        {
            return presenter;
        }

        public void OnAccountsAdded(UserSession session, IObjectCollection<AccountObject> accounts)
        {
            DialogLauncher.ShowDialogSafely(() => new NewAccountWindow(session, accounts), this);
        }

        public void OnAccountsChanged(UserSession session, IPersistentObjectSet<AccountObject> accounts)
        {
            DialogLauncher.ShowDialogSafely(() => new EditAccountWindow(session, accounts), this);
        }

        public void OnAccountChanged(UserSession session, AccountObject account)
        {
            DialogLauncher.ShowDialogSafely(() => new AccountTransactionsWindow(session, account), this);
        }
    }
}

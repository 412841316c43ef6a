/*
 * Shows the current user's accounts and turns the view's commands into account operations.
 * Commands that act on one account first check SelectedAccountObject with
 * EntityValidator.ValidateEntity and the view's message dialog service, and do nothing if the
 * check fails. The work then goes to the view, the dividends store or UserDefaultsManager. Every
 * command except the transactions one refreshes the session afterwards, so AccountObjects, which
 * is read again from the store on each get, shows the change.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Presenter.Account
{
    public class AccountsPresenter : PortfolioViewModelBase<IAccountObserver>
    {
        private AccountObject selectedAccountObject;

        #region Construct

        public AccountsPresenter(IAccountObserver view, UserSession portfolioManagerState) : base(view, portfolioManagerState, false, true)
        {
            // Opens the transactions of the validated account in the view and does not refresh,
            // because nothing here changes data.
            AccountTransactionsCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountObject))
                {
                    View.OnAccountChanged(PortfolioManagerState, SelectedAccountObject);
                }
            });
            NewAccountCommand = new RelayCommand(NewAccount);
            EditAccountCommand = new RelayCommand(EditAccount);
            DeleteAccountCommand = new RelayCommand(DeleteAccount);
            // A repeat click on an account that is already the user's default fails the second
            // check, so nothing is written and the session is not refreshed.
            MakeAccountDefaultCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountObject) && !SelectedAccountObject.IsDefaultForCurrentUser)
                {
                    UserDefaultsManager.SetDefaultAccount(Session.UserObject, SelectedAccountObject);
                    Session.GetSession().Refresh();
                }
            });
            // Clearing works on the current user rather than the selection, so it needs no
            // selected account and no validation.
            ClearDefaultAccountCommand = new RelayCommand(CleanDefaultForCurrentUser);
        }

        #endregion
        
        #region Public Properteis

        /// <summary>
        /// The getter goes back through the session on every read, so bindings get whatever
        /// collection the store holds after a refresh.
        /// </summary>
        public ReadOnlyCustomBindingList<AccountObject> AccountObjects => Session.GetDividends().GetAccountCollection().DatabaseModelObjectCollection;

        public AccountObject SelectedAccountObject
        {
            get => selectedAccountObject;
            set => SetProperty(ref selectedAccountObject, value, () => SelectedAccountObject);
        }

        public ICommand AccountTransactionsCommand { get; }
        
        public ICommand NewAccountCommand { get; }
        
        public ICommand EditAccountCommand { get; }
        
        public ICommand DeleteAccountCommand { get; }
        
        public ICommand MakeAccountDefaultCommand { get; }
        
        public ICommand ClearDefaultAccountCommand { get; }
        
        #endregion
        
        #region Private Methodes

        /// <summary>
        /// Needs no selection. The view receives a fresh account query to fill, and the session
        /// refreshes only after OnAccountsAdded returns.
        /// </summary>
        private void NewAccount()
        {
            IObjectSet<AccountObject> accountView = Session.GetDividends().BuildAccountQuery();
            View.OnAccountsAdded(PortfolioManagerState, accountView);
            Session.GetSession().Refresh();
        }
        
        /// <summary>
        /// There are two gates, validation and then confirmation. Declining either one leaves the
        /// collection and the session untouched.
        /// </summary>
        private void DeleteAccount()
        {
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountObject))
            {
                if (EntityValidator.ConfirmAction(View.GetMessageDialogService()))
                {
                    // The account filter is built from the collection before the selected account
                    // is removed from it, and the refresh comes after both steps.
                    AccountManager.CreateAccountFilter(Session.UserObject, Session.GetDividends().GetAccountCollection());
                    Session.GetDividends().GetAccountCollection().Remove(SelectedAccountObject);
                    Session.GetSession().Refresh();
                }
            }
        }
        
        private void EditAccount()
        {
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountObject))
            {
                // The view edits the relation built around the selected account, and the session
                // refreshes after OnAccountsChanged returns.
                IModelSource<AccountObject, AccountObject> accountView = Session.GetDividends().CreateAccountRelation(SelectedAccountObject);
                View.OnAccountsChanged(PortfolioManagerState, accountView);
                Session.GetSession().Refresh();
            }
        }

        private void CleanDefaultForCurrentUser()
        {
            UserDefaultsManager.ClearDefaultAccount(Session.UserObject);
            Session.GetSession().Refresh();
        }
        
        private string SelectedAccountObjectProperty()
        {
            return Get(() => SelectedAccountObject);
        }

        #endregion
    }
}

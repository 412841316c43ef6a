/*
 * View model for one account's transactions, built on an AccountTransactionList for the current
 * session and account. It exposes that list's collection and the selected item for binding, along
 * with four relay commands. Add asks the list to create a transaction view and passes the result
 * to the view. Edit and delete first validate the selected transaction through EntityValidator,
 * and delete also asks for confirmation. Each completed add, edit or delete refreshes the session.
 * Close only refreshes the view.
 */
namespace PortfolioManager.Presenter.Account
{
    using GalaSoft.MvvmLight.CommandWpf;
    using PortfolioManager.Collection.BindingList;
    using PortfolioManager.DatabaseModel;
    using System.Windows.Input;

    public class AccountTransactionsPresenter : PortfolioViewModelBase<IAccountTransactionObserver>
    {
        private readonly AccountObject _accountObject;
        private readonly AccountTransactionList _manageAccountTransactions;

        private AccountTransactionObject _accountTransactionObject;
        private readonly ICommand _accountTransactionCommand;
        private readonly ICommand _editAccountTransactionCommand;
        private readonly ICommand _deleteAccountTransactionCommand;
        private readonly ICommand _closeCommand;

        public AccountTransactionsPresenter(IAccountTransactionObserver view, UserSession portfolioManagerState, AccountObject accountObject) : base(view, portfolioManagerState, false, true)
        {
            _accountObject = accountObject;
            // The collection bound through AccountTransactionObjects comes from this list, so the
            // commands and the binding work on the same list.
            _manageAccountTransactions = new AccountTransactionList(Session.GetSession(), false, _accountObject);

            _accountTransactionCommand = new RelayCommand(() =>
            {
                var dataSourceResult = _manageAccountTransactions.CreateTransactionView();
                View.OnAccountTransactionsAdded(PortfolioManagerState, dataSourceResult);
                Session.GetSession().Refresh();
            });

            _editAccountTransactionCommand = new RelayCommand(() =>
            {
                // If the selection fails validation, nothing is resolved, reported or refreshed.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountTransactionObject))
                {
                    var dataSourceResult = _manageAccountTransactions.ResolveTransactionItem(SelectedAccountTransactionObject);
                    View.OnAccountTransactionsChanged(PortfolioManagerState, dataSourceResult);
                    Session.GetSession().Refresh();
                }
            });

            _deleteAccountTransactionCommand = new RelayCommand(() =>
            {
                // The && short-circuits, so confirmation is only requested when the selection has
                // passed validation.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAccountTransactionObject) && EntityValidator.ConfirmAction(View.GetMessageDialogService()))
                {
                    // Called with the user object and the transactions before removal; its return
                    // value is discarded.
                    AccountTransactionList.CreateTransactionSource(Session.UserObject, _manageAccountTransactions.GetTransactions());
                    // Removes the selected item from the same collection that
                    // AccountTransactionObjects exposes.
                    _manageAccountTransactions.GetTransactions().Remove(SelectedAccountTransactionObject);
                    Session.GetSession().Refresh();
                }
            });

            _closeCommand = new RelayCommand(Close);
        }

        /// <summary>
        /// Read through GetTransactions() on each access rather than cached in a field.
        /// </summary>
        public ReadOnlyCustomBindingList<AccountTransactionObject> AccountTransactionObjects => _manageAccountTransactions.GetTransactions().DatabaseModelObjectCollection;

        public AccountTransactionObject SelectedAccountTransactionObject
        {
            get => _accountTransactionObject;

            set => SetProperty(ref _accountTransactionObject, value, () => SelectedAccountTransactionObject);
        }

        public ICommand AccountTransactionCommand => _accountTransactionCommand;

        public ICommand EditAccountTransactionCommand => _editAccountTransactionCommand;

        public ICommand DeleteAccountTransactionCommand => _deleteAccountTransactionCommand;

        public ICommand CloseCommand => _closeCommand;

        private void Close()
        {
            View.Refresh();
        }
    }
}

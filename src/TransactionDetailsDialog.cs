using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Helpers;
using Views;

/// <summary>
/// Dialog for entering a new account transaction (deposit, withdrawal, ...): the transaction
/// editor over a new transaction of the account's list is its data context. The account
/// transactions window and panel open it.
/// </summary>
[ViewName("NewAccountTransaction")]
public sealed class TransactionDetailsDialog : IWindowBase, IMainController, ILoadable, IReferenceDataListener, IView
{
    private readonly AccountTransactionsView viewModel;

    /// <summary>
    /// The editor receives this dialog as its host, so it is built before becoming the data
    /// context.
    /// </summary>
    public TransactionDetailsDialog(UserSession session, IObjectCollection<AccountTransactionObject> accountTransactions)
    {
        viewModel = new AccountTransactionsView(this, session, accountTransactions);
        DataContext = ViewModel();
    }

    public AccountTransactionsView ViewModel()
    {
        return viewModel;
    }

    public IMessageDialogService GetOwnerWindow()
    {
        return GetDialogService();
    }

    Dispatcher IView.Dispatcher => base.Dispatcher;

    /// <summary>
    /// Refresh closes the dialog, as it closes the edit transaction window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

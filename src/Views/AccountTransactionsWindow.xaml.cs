/*
 * Shows an account's transactions in a window bound to an AccountTransactionsPresenter. The window
 * passes itself to the presenter as the observer, so the added and changed callbacks open a
 * details or edit dialog with this window as the second argument. Its IView Refresh closes the
 * window.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Account;
using System.Windows;
using System.Windows.Threading;

namespace Views
{
	[ViewName("AccountTransactions")]
	public sealed partial class AccountTransactionsWindow : TradingDialogs, IAccountTransactionObserver, IReferenceDataListener, IView
	{
		private readonly AccountTransactionsPresenter presenter;

		public AccountTransactionsWindow(UserSession session, AccountObject account)
		{
			this.InitializeComponent();
			this.presenter = new AccountTransactionsPresenter(this, session, account);
			// The presenter must exist before it becomes the DataContext, so that XAML bindings
			// resolve against it.
			base.DataContext = this.GetPresenter();
		}

		public AccountTransactionsPresenter GetPresenter()
		{
			return this.presenter;
		}

		public void OnAccountTransactionsAdded(UserSession session, IObjectCollection<AccountTransactionObject> transactions)
		{
			DialogLauncher.ShowDialogSafely(() => new TransactionDetailsDialog(session, transactions), this);
		}

		public void OnAccountTransactionsChanged(UserSession session, IPersistentObjectSet<AccountTransactionObject> transactions)
		{
			DialogLauncher.ShowDialogSafely(() => new EditAccountTransactionWindow(session, transactions), this);
		}

		Dispatcher IView.Dispatcher
		{
			get
			{
				return base.Dispatcher;
			}
		}

		void IView.Refresh()
		{
			// Refresh closes the window instead of reloading its contents.
			base.Close();
		}
	}
}

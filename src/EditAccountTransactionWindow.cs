/*
 * Window for editing account transactions: it hands itself, the session and the transaction set to
 * an AccountTransactionsPanel, which becomes its data context.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

[ViewName("EditAccountTransaction")]
public sealed class EditAccountTransactionWindow : IWindowBase, IAccountTransactionEditorHost, ILoadable, IReferenceDataListener, IView {
	private readonly AccountTransactionsPanel viewModel;


	public EditAccountTransactionWindow(UserSession session, IPersistentObjectSet<AccountTransactionObject> accountTransactions) {
		viewModel = new AccountTransactionsPanel(this, session, accountTransactions);
		DataContext = ViewModel();
	}


	public AccountTransactionsPanel ViewModel() {
		return viewModel;
	}


	/// <summary>
	/// Dialogs the panel raises are routed through this window's dialog service.
	/// </summary>
	public IMessageDialogService GetOwnerWindow() {
		return GetDialogService();
	}


	Dispatcher IView.Dispatcher => base.Dispatcher;


	/// <summary>
	/// A refresh request closes the window instead of redrawing it.
	/// </summary>
	void IView.Refresh() {
		Close();
	}
}

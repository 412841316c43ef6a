/*
 * Hosts the new payout window, binding a PayoutWindow view model built from the session and payout
 * collection as its data context.
 */
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

[ViewName("NewPayout")]
public sealed class NewPayoutWindow : Views.ComponentWindowBase, INewPayoutView, IPayoutEditorHost, IReferenceDataListener, IView {
	private readonly PayoutWindow viewModel;

	public NewPayoutWindow(UserSession session, IObjectCollection<PayoutObject> payouts) {
		viewModel = new PayoutWindow(this, session, payouts);
		DataContext = GetViewModel();
	}

	public PayoutWindow GetViewModel() {
		return viewModel;
	}

	System.Windows.Threading.Dispatcher IView.Dispatcher {
		get {
			return Dispatcher;
		}
	}

	/// <summary>
	/// An IView refresh closes this window.
	/// </summary>
	void IView.Refresh() {
		Close();
	}
}

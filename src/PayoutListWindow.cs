using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits a stored payout of a dividend's distributions window: PayoutView's view, the twin of
/// NewPayoutWindow. No file lays it out, so it has its view model as data context and no content
/// of its own.
/// </summary>
[ViewName("EditPayout")]
public sealed class PayoutListWindow : Views.ComponentWindowBase, ReportContext, IPayoutEditorHost, IReferenceDataListener, IView {
	private readonly PayoutView viewModel;

	public PayoutListWindow(UserSession session, IPersistentObjectSet<PayoutObject> payouts) {
		viewModel = new PayoutView(this, session, payouts);
		DataContext = GetViewModel();
	}

	public PayoutView GetViewModel() {
		return viewModel;
	}

	Dispatcher IView.Dispatcher => Dispatcher;

	/// <summary>
	/// Refresh closes the window instead of reloading it.
	/// </summary>
	void IView.Refresh() {
		Close();
	}
}

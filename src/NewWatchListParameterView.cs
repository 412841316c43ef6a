/*
 * Window that builds a NewWatchListViewModel from the session and parameter collection and makes
 * it the data context. Through IView it exposes its dispatcher.
 */
using System.Windows.Threading;

using PortfolioManager.DatabaseModel.Formula;

using Views;

/// <summary>
/// Dialog for a parameter of newwatchlist value
/// </summary>
[ViewName("NewWatchListParameter")]
public sealed partial class NewWatchListParameterView : IParameterWindow, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView {
	readonly NewWatchListViewModel viewModel;

	public NewWatchListParameterView(UserSession session, IObjectCollection<ParameterBaseObject> parameters) {
		InitializeComponent();
		viewModel = new NewWatchListViewModel(this, session, parameters);
		DataContext = GetViewModel();
	}

	public NewWatchListViewModel GetViewModel() {
		return viewModel;
	}

	Dispatcher IView.Dispatcher => Dispatcher;

	/// <summary>
	/// A refresh request closes the window rather than redrawing it.
	/// </summary>
	void IView.Refresh() {
		Close();
	}
}

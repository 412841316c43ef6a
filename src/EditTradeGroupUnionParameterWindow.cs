/*
 * Hosts the dialog for editing trade group union parameters: the constructor builds the view model
 * from the session and parameter collection and binds it as the data context, and the IView
 * members expose the window's dispatcher.
 */
using System.Windows;
using System.Windows.Threading;

[ViewName("EditTradeGroupUnionParameter")]
public sealed partial class EditTradeGroupUnionParameterWindow : Views.DialogWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView {
	private readonly EditTradeGroupUnionParameterViewModel viewModel;

	public EditTradeGroupUnionParameterWindow(UserSession session, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> parameters) {
		InitializeComponent();
		viewModel = new EditTradeGroupUnionParameterViewModel(this, session, parameters);
		DataContext = GetViewModel();
	}

	public EditTradeGroupUnionParameterViewModel GetViewModel() {
		return viewModel;
	}

	System.Windows.Threading.Dispatcher IView.Dispatcher {
		get {
			return Dispatcher;
		}
	}

	/// <summary>
	/// Refreshing through IView closes the dialog rather than redrawing it.
	/// </summary>
	void IView.Refresh() {
		Close();
	}
}

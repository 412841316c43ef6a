/*
 * A dialog that builds a TradeGroupParameterHeader from the session and parameter collection and
 * binds it as the data context. As an IView, it exposes its dispatcher.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;
using Views;

[ViewName("NewTradeGroupParameter")]
public sealed partial class NewTradeGroupParameterWindow : WindowBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
	public NewTradeGroupParameterWindow(UserSession session, IObjectCollection<ParameterBaseObject> typeBox)
	{
		this.InitializeComponent();
		this._viewModel = new TradeGroupParameterHeader(this, session, typeBox);
		base.DataContext = this.GetViewModel();
	}
	public TradeGroupParameterHeader GetViewModel()
	{
		return this._viewModel;
	}
	Dispatcher IView.Dispatcher
	{
		get
		{
			return base.Dispatcher;
		}
	}
	/// <summary>
	/// A refresh request closes this window rather than redrawing it.
	/// </summary>
	void IView.Refresh()
	{
		base.Close();
	}
	private readonly TradeGroupParameterHeader _viewModel;
}

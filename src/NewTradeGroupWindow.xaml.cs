/*
 * Window that hosts a TradeGroupReport view model, which is given the window itself, the session
 * and the trade group collection. The view model then becomes the DataContext for the XAML
 * bindings.
 */
using PortfolioManager.DatabaseModel;
using System.Windows;
using System.Windows.Threading;

/// <summary>
/// Interaction logic for NewTradeGroupWindow.xaml
/// </summary>
[ViewName("NewTradeGroup")]
public sealed partial class NewTradeGroupWindow : Views.TradeGroupWindowBase, IViewHost, IComponentHost, IReferenceDataListener, IView
{
    private readonly TradeGroupReport _viewModel;

	public NewTradeGroupWindow(UserSession applicationSession, IObjectCollection<TradeGroupObject> tradeGroupObject)
	{
		this.InitializeComponent();
		this._viewModel = new TradeGroupReport(this, applicationSession, tradeGroupObject);

        this.DataContext = GetViewModel();
	}

    public TradeGroupReport GetViewModel()
    {
        return this._viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get { return this.Dispatcher; }
    }

    /// <summary>
    /// Through IView, a refresh request closes this window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

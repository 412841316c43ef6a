using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

[ViewName("EditMarket")]
public sealed class MarketEditWindow : Views.CurrencyDialogBase, IMarketView, ICurrencyObserver, IView
{
	private readonly MarketViewModel _viewModel;

	/// <summary>
	/// The view model receives this window as its view, and the window uses that view model as its
	/// binding source.
	/// </summary>
	public MarketEditWindow(UserSession session, IPersistentObjectSet<MarketObject> markets)
	{
		_viewModel = new MarketViewModel(this, markets);
		DataContext = GetViewModel();
	}

	public MarketViewModel GetViewModel()
	{
		return _viewModel;
	}

	Dispatcher IView.Dispatcher => Dispatcher;

	/// <summary>
	/// Through this interface a refresh request closes the window.
	/// </summary>
	void IView.Refresh()
	{
		Close();
	}
}

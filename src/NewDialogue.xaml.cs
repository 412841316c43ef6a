/*
 * Code-behind for the new-market window: it creates a MarketCurrencySelector view model for the
 * parent market collection, with itself as owner, and uses it as the data context. Its IView
 * Refresh closes the window.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Event;
using PortfolioManager.DatabaseModel.Objects.CorporateActions;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.Dividends;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.Economic;
using PortfolioManager.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using PortfolioManager.ViewModels.Market;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.TrustDistributions;

[ViewName("NewMarket")]
public sealed class NewMarketWindow : Views.CurrencyDialogBase, CurrencyContext, ICurrencyObserver, IView
{
    private readonly MarketCurrencySelector _viewModel;

    public NewMarketWindow(IObjectCollection<MarketObject> parent)
    {
        _viewModel = new MarketCurrencySelector(this, parent);
        DataContext = GetViewModel();
    }




    public MarketCurrencySelector GetViewModel()
    {
        return _viewModel;
    }

    /// <summary>
    /// Explicit interface members keep Dispatcher and Refresh off the window's public surface, so
    /// callers reach them only through an IView reference.
    /// </summary>
    Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Refresh()
    {
        this.Close();
    }


}

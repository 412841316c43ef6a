/*
 * Code-behind for the dividend-distributions window: it builds a ReportTitleItem view model for
 * one dividend and session, passing itself as owner, and makes that the data context. Through
 * IView it exposes its Dispatcher, and a Refresh request closes the window instead of redrawing
 * it.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Event;
using PortfolioManager.DatabaseModel.Objects.CorporateActions;
using PortfolioManager.DatabaseModel.Objects.CorporateActions.Dividends;
using PortfolioManager.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using PortfolioManager.ViewModels.Market;
using PortfolioManager.Core;

[ViewName("DividendDistributions")]
public sealed class DividendDistributionsWindow : Views.TradeDetailsWindowBase, IDividendDistributionOwner, IPayoutObserver, IReferenceDataListener, IView
{
    private readonly ReportTitleItem _viewModel;

    public DividendDistributionsWindow(UserSession session,
        TypeSafeObjectID<DividendObject> dividendID)
    {
        InitializeComponent();
        // Created after InitializeComponent, so the view model receives a window whose XAML
        // content already exists.
        _viewModel = new ReportTitleItem(this, session, dividendID);
        DataContext = GetViewModel();
    }




    public ReportTitleItem GetViewModel()
    {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Refresh()
    {
        this.Close();
    }
}

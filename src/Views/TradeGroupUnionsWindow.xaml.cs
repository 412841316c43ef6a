/*
 * Creates a TradeGroupUnionsPresenter that is given this window, and binds the window to that
 * presenter. The window answers the presenter's callbacks by opening follow-up dialogs: a
 * TradeGroupUnionWindow when unions are loaded and an EditTradeGroupUnionWindow when they are
 * updated. Through IDispatcherHost it exposes its WPF Dispatcher and a way to close itself.
 */
using System.Windows;
using PortfolioManager.DatabaseModel;

namespace Views
{
    [ViewName("TradeGroupUnions")]
    public sealed partial class TradeGroupUnionsWindow : TradingDialogs, ITradeGroupListener, IBindableView, IDispatcherHost
    {
        private readonly PortfolioManager.Presenter.TradeGroupUnion.TradeGroupUnionsPresenter presenter;

        public PortfolioManager.Presenter.TradeGroupUnion.TradeGroupUnionsPresenter GetPresenter()
        {
            return this.presenter;
        }

        public TradeGroupUnionsWindow(UserSession portfolioManagerState)
        {
            this.InitializeComponent();
            this.presenter = new PortfolioManager.Presenter.TradeGroupUnion.TradeGroupUnionsPresenter(this, portfolioManagerState);
            // DataContext is set only after the presenter exists, so the XAML bindings resolve
            // against it.
            this.DataContext = this.GetPresenter();
        }

        public void OnTradeGroupsLoaded(UserSession portfolioManagerState, IObjectCollection<TradeGroupUnionObject> unions)
        {
            // The dialog is built lazily by the factory lambda, which is passed to
            // ShowDialogSafely together with this window.
            DialogLauncher.ShowDialogSafely(() => new TradeGroupUnionWindow(portfolioManagerState, unions), this);
        }

        public void OnTradeGroupsUpdated(UserSession portfolioManagerState, IPersistentObjectSet<TradeGroupUnionObject> unions)
        {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupUnionWindow(portfolioManagerState, unions), this);
        }

        System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        void IDispatcherHost.CloseWindow()
        {
            this.Close();
        }
    }
}

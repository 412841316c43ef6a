using DevExpress.Xpf.Bars;
using PortfolioManager.UI.ViewPanel.Summary;
using PortfolioManager.UI.Window.SelectTradeFilter;
using PortfolioManager.Util.PropertyChangedLinker;

public sealed partial class SummaryPanelCoordinator : SummaryView
{
    private readonly UserSession appHost;
    private readonly SummaryViewPanelModel summaryModel;
    private SummaryViewState filterSettings;
    private readonly TradesFilterModel tradesFilterModel;
    private TradeFilterSnapshot filterController;
    private WeakEventListener<ItemClickEventArgs> onItemClickFirst;
    private WeakEventListener<ItemClickEventArgs> onItemClickSecond;

    public SummaryPanelCoordinator(DocumentPanelManager context, UserSession applicationStateController) : base(context, applicationStateController.BackgroundTaskQueue)
    {
        appHost = applicationStateController;
        {
            summaryModel = new SummaryViewPanelModel();
        }
        {
            tradesFilterModel = new TradesFilterModel();
        }

        // Handlers must exist before InitializeComponent, since markup loading may wire bar item
        // clicks to these listeners.
        InitializeItemClickHandlers();
        InitializeComponent();
        InitializeTradesFilterViewPanelModel();
        LinkPropertyChanges();
        // Sets toolbar items from the model's initial ShowAll value, because the lazy links below
        // only react to later changes.
        UpdateBarItemStates();
    }

    /// <summary>
    /// Weak listeners let the bar items call back without holding this panel alive.
    /// </summary>
    private void InitializeItemClickHandlers()
    {
        onItemClickFirst = new WeakEventListener<ItemClickEventArgs>(OnRefreshClick);
        onItemClickSecond = new WeakEventListener<ItemClickEventArgs>(OnFilterClick);
    }

    private void LinkPropertyChanges()
    {
        {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // A change of quote type reloads the whole view.
            links.SubscribeLazy(summaryModel, model => model.TickerQuotesType, RefreshView);
        }

        {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // Switching ShowAll only updates toolbar item states, with no reload.
            links.SubscribeLazy(summaryModel, model => model.ShowAll, UpdateBarItemStates);
        }
    }
}

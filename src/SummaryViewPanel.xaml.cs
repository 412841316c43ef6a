/*
 * Builds the summary panel's toolbars and keeps them in step with a summary model. The constructor
 * creates two click listeners and passes them to the buttons. It then adds three bars: a refresh
 * bar, a filter bar bound to the model's trade status and date range, and a quote type bar.
 * Property links run RefreshView when the quote type changes and UpdateBarItemStates when ShowAll
 * changes.
 */
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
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
    /// <summary>
    /// Created before any bar is built, because the refresh button takes this listener and the
    /// filter button takes onItemClickSecond.
    /// </summary>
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

        // Must run before InitializeComponent and InitializeTradesFilterViewPanelModel; otherwise
        // both buttons would be handed null listeners.
        InitializeItemClickHandlers();
        InitializeComponent();
        InitializeTradesFilterViewPanelModel();
        LinkPropertyChanges();
        // Sets the bar items' initial states once. After that, only a ShowAll change calls this
        // again.
        UpdateBarItemStates();
    }

    private void InitializeItemClickHandlers()
    {
        onItemClickFirst = new WeakEventListener<ItemClickEventArgs>(OnRefreshClick);
        onItemClickSecond = new WeakEventListener<ItemClickEventArgs>(OnFilterClick);
    }

    /// <summary>
    /// The reload button on the refresh bar the panels share; its click reaches OnRefreshClick.
    /// </summary>
    private void InitializeComponent()
    {
        CreateJob().AddBar(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571580), 0);
        CreateJob().AddButton(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571668), ResourceStrings.Lookup(-467571580),
            ResourceStrings.Lookup(-467571580), ResourceStrings.Lookup(-467572202), onItemClickFirst, null);
    }

    /// <summary>
    /// The filter items bound to the summary model: the trade status choice, the date range and the
    /// saved trade filters button, under the names UpdateBarItemStates looks up; then the quote type
    /// whose change reloads the view.
    /// </summary>
    private void InitializeTradesFilterViewPanelModel()
    {
        string filterBar = ResourceStrings.Lookup(-467572281);
        // One looked-up string serves as the bar's key and caption, and as the bar every filter
        // item below is placed on.
        CreateJob().AddBar(filterBar, filterBar, 0);
        CreateJob().AddComboBoxEdit(filterBar, ResourceStrings.Lookup(-467572718), ResourceStrings.Lookup(-467572718),
            filterBar, typeof(TradeFilterModeType), summaryModel, model => model.TradeFilterModeType, null);
        CreateJob().AddDateEdit(filterBar, ResourceStrings.Lookup(-467572055), ResourceStrings.Lookup(-467572055), filterBar, null,
            summaryModel.DateTimeRange, range => range.Start, null);
        CreateJob().AddDateEdit(filterBar, ResourceStrings.Lookup(-467572146), ResourceStrings.Lookup(-467572146), filterBar, null,
            summaryModel.DateTimeRange, range => range.End, null);
        CreateJob().AddButton(filterBar, ResourceStrings.Lookup(-467572281), ResourceStrings.Lookup(-467572281), filterBar,
            ResourceStrings.Lookup(-467572281), onItemClickSecond, null);

        CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);
        // Binds to the same TickerQuotesType property that LinkPropertyChanges watches, so
        // choosing a quote type here reloads the view.
        CreateJob().AddComboBoxEdit(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569549), ResourceStrings.Lookup(-467569640),
            ResourceStrings.Lookup(-467569458), typeof(TickerQuotesType), summaryModel, model => model.TickerQuotesType, null);
    }

    private void LinkPropertyChanges()
    {
        {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // Links TickerQuotesType changes on summaryModel to RefreshView.
            links.SubscribeLazy(summaryModel, model => model.TickerQuotesType, RefreshView);
        }

        {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // Calls UpdateBarItemStates again whenever ShowAll changes on summaryModel.
            links.SubscribeLazy(summaryModel, model => model.ShowAll, UpdateBarItemStates);
        }
    }
}

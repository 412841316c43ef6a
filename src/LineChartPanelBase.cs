using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using PortfolioManager.Core;
using PortfolioManager.ObjectSetting;
using PortfolioManager.UI.Chart.Line;
using PortfolioManager.UI.ViewPanel.Chart.Line;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

// ReSharper disable AccessToDisposedClosure

/// <summary>
/// Base Class for Stock Line Chart based view panels.
/// </summary>
public abstract class LineChartPanelBase : AsyncViewModelBase<IEnumerable<SeriesEntry>>
{
    /// <summary>
    /// The Current Chart Engine (Dxc or Scichart)
    /// </summary>
    private IHistoryLoader _chartEngine;

    /// <summary>
    /// The Settings Type
    /// </summary>
    private IObjectSettings _chartSettingsType;

    /// <summary>
    /// The Settings Type Id Key
    /// </summary>
    private ChartEngine _chartSettingsTypeId;

    /// <summary>
    /// The chart settings click handler
    /// </summary>
    private WeakEventListener<ItemClickEventArgs> _chartSettingsHandler;

    /// <summary>
    /// The show window click handler
    /// </summary>
    private WeakEventListener<ItemClickEventArgs> _showWindowHandler;

    /// <summary>
    /// The Stock Line Chart View Panel Model
    /// </summary>
    private readonly LineChartViewPanelModel _lineChartViewPanelModel;

    /// <summary>
    /// The Line chart view panel model working copy. This is made when
    /// <see cref="OnLoadingStarted" /> is called.
    /// </summary>
    private TickerQuotesSource _lineChartViewPanelModelWorkingCopy;

    /// <summary>
    /// The Active Broker Client
    /// </summary>
    private readonly UserSession _activeBrokerClient;

    /// <summary>
    /// The Active Client
    /// </summary>
    private readonly UserDataHolder _activeClient;

    /// <summary>
    /// Default CTor
    /// </summary>
    protected LineChartPanelBase(DocumentPanelManager delayAccumulator, UserSession activeBrokerClient)
        : base(delayAccumulator, activeBrokerClient.BackgroundTaskQueue)
    {
        // The session is stored first because the data holder below and later settings loading
        // depend on it.
        _activeBrokerClient = activeBrokerClient;

        _activeClient = new UserDataHolder(
            activeBrokerClient.GetUserId(),
            false,
            false);

        // The quotes type starts from the user's default so the first interval update and the
        // combo box show that choice.
        _lineChartViewPanelModel = new LineChartViewPanelModel
        {
            TickerQuotesType = AppSettingsStore.Instance.UserGeneralSettings.DefaultTickerQuotesType
        };

        // Order matters: the click handlers must exist before the bar buttons take them, and the
        // chart engine must exist before bar items test its type and before the interval is set.
        CreateClickHandlers();
        InitializeChart();
        InitializeBarItems();
        LinkModelChanges();
        // Called once here because the lazy subscription only fires on later changes to the quotes
        // type.
        UpdateQuoteInterval();
    }

    /// <summary>
    /// Line Chart View Panel Model
    /// </summary>
    protected LineChartViewPanelModel GetViewModel()
    {
        return _lineChartViewPanelModel;
    }

    /// <summary>
    /// Line Chart View Panel Model Working Copy
    /// </summary>
    protected TickerQuotesSource GetWorkingCopy()
    {
        return _lineChartViewPanelModelWorkingCopy;
    }

    /// <summary>
    /// Sets the Line Chart View Panel Model Working Copy
    /// </summary>
    private void SetWorkingCopy(TickerQuotesSource workingCopy)
    {
        _lineChartViewPanelModelWorkingCopy = workingCopy;
    }

    /// <summary>
    /// Active Broker Client
    /// </summary>
    protected UserSession GetEnvironment()
    {
        return _activeBrokerClient;
    }

    /// <summary>
    /// Active Client
    /// </summary>
    protected UserDataHolder GetDataLoader()
    {
        return _activeClient;
    }

    /// <summary>
    /// Updates the chart interval whenever the ticker quotes type changes
    /// </summary>
    private void LinkModelChanges()
    {
        var linker = GetPropertyChangedLinks();
        // The subscription is lazy, so it does not fire for the current value, which is why the
        // constructor sets the interval directly.
        linker.SubscribeLazy(GetViewModel(), lineChartViewPanelModel => lineChartViewPanelModel.TickerQuotesType, UpdateQuoteInterval);
    }

    /// <summary>
    /// The Event Handlers for Bar Item Click
    /// </summary>
    private void CreateClickHandlers()
    {
        _chartSettingsHandler = new WeakEventListener<ItemClickEventArgs>(OnChartSettingsClick);
        _showWindowHandler = new WeakEventListener<ItemClickEventArgs>(OnShowWindowClick);
    }

    /// <summary>
    /// Initialize the chart control and restore saved chart settings
    /// </summary>
    private void InitializeChart()
    {
        var chartEngineType = AppSettingsStore.Instance.UserGeneralSettings.LineChartEngineType;
        // The engine, its settings object and its settings key are chosen together, and each
        // branch must set all three because later code uses them as a matching set.
        switch (chartEngineType)
        {
            case LineChartEngineType.DXCharts:
                _chartEngine = new DXChartsLineChart();
                _chartSettingsType = DXChartsLineChart.CreateObjectSettings();
                _chartSettingsTypeId = DXChartsLineChart.CreateChartEngine();
                break;

            case LineChartEngineType.SciCharts:
                _chartEngine = new LineChartViewModel();
                _chartSettingsType = LineChartViewModel.CreateSettings();
                _chartSettingsTypeId = LineChartViewModel.CreateChartEngine();
                break;

            default:
                // Any engine type not handled above stops construction, rather than leaving the
                // chart fields null.
                throw new InvalidEnumException(chartEngineType, ResourceStrings.Lookup(-467568825));
        }

        // Saved settings are loaded into the settings object only when they exist for this engine
        // key, so a first run keeps the defaults.
        if (PluginSettingsEditor.HasSavedSettings(GetDataLoader().GetSession(), false, _chartSettingsTypeId))
        {
            var settingsEditor = new PluginSettingsEditor(GetDataLoader().GetSession(), _chartSettingsTypeId, false);
            settingsEditor.LoadSettings(_chartSettingsType.Settings);
            settingsEditor.GetDataSession().Refresh();
        }

        // Restore Settings
        _chartSettingsType.RestoreSettings(_chartEngine);

        _chartEngine.Render();

        // The chart control becomes the panel content only after it has been configured and
        // rendered.
        CreateJob().ViewContent = _chartEngine.Chart;
    }

    /// <summary>
    /// Initialize the bar items
    /// </summary>
    private void InitializeBarItems()
    {
        // The three bar groups are added before the items that name them, since each item is
        // placed by its group key.
        CreateJob().AddBar(ResourceStrings.Lookup(-467568800), ResourceStrings.Lookup(-467568781), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467568881), ResourceStrings.Lookup(-467568879), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);

        CreateJob().AddButton(ResourceStrings.Lookup(-467568800), ResourceStrings.Lookup(-467569443), ResourceStrings.Lookup(-467569428), ResourceStrings.Lookup(-467568781), ResourceStrings.Lookup(-467569422), _showWindowHandler, null);
        CreateJob().AddButton(ResourceStrings.Lookup(-467568881), ResourceStrings.Lookup(-467569515), ResourceStrings.Lookup(-467569477), ResourceStrings.Lookup(-467568879), ResourceStrings.Lookup(-467569576), _chartSettingsHandler, null);

        CreateJob().AddComboBoxEdit(
            ResourceStrings.Lookup(-467568859),
            ResourceStrings.Lookup(-467569549),
            ResourceStrings.Lookup(-467569640),
            ResourceStrings.Lookup(-467569458),
            typeof (TickerQuotesType),
            GetViewModel(),
            lineChartViewPanelModel => lineChartViewPanelModel.TickerQuotesType,
            null);

        // The show window button is enabled only for engines implementing IWindowOpener, which is
        // what OnShowWindowClick casts to.
        CreateJob().BarItems[ResourceStrings.Lookup(-467569443)].IsEnabled = _chartEngine is IWindowOpener;
    }

    /// <summary>
    /// Reloads all series when loading starts and makes a working copy of the view panel model
    /// </summary>
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // Series changes are grouped inside the load scope and it is disposed even if loading
        // throws.
        using (_chartEngine.BeginSeriesLoad())
        {
            _chartEngine.LoadAllSeries();
        }

        // For Rollback of Chart configuration and view panel model
        SetWorkingCopy(GetViewModel().MakeWorkingCopy());
    }

    /// <summary>
    /// Adds the loaded series to the chart and reports any errors
    /// </summary>
    protected override void OnLoadingCompleted(Optional<IEnumerable<SeriesEntry>> r)
    {
        base.OnLoadingCompleted(r);

        // An empty result means nothing was loaded, so the chart is left untouched.
        if (!r.HasValue())
            return;

        using (_chartEngine.BeginSeriesLoad())
        {
            foreach (var ticker in r.Value)
            {
                var addSeriesResponse = _chartEngine.LoadSeries(ticker.Name, ticker.Series);
                // A value here signals a failure for that one series; other series still load, and
                // an unknown error kind throws.
                if (addSeriesResponse.HasValue())
                {
                    switch (addSeriesResponse.Value.ErrorType)
                    {
                        case ErrorReportKind.ErrorMessage:
                            LogMessage(MessageType.Error, addSeriesResponse.Value.ErrorMessage);
                            break;

                        case ErrorReportKind.Exception:
                            LogError(ResourceStrings.Lookup(-467569618), addSeriesResponse.Value.Exception);
                            break;

                        default:
                            throw new InvalidEnumException(addSeriesResponse.Value.ErrorType, @"Handling ChangeChartSettings Error");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the chart settings dialog and applies and saves the settings unless cancelled.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs" /> instance containing the event data.</param>
    private void OnChartSettingsClick(object sender, ItemClickEventArgs e)
    {
        // Settings are applied and saved only when the dialog was shown and not cancelled, so
        // cancelling changes neither the chart nor the store.
        if (DialogLauncher.TryShowDialog<ObjectSettingsDialog>(CreateSettingsDialog, out var settingsDialog, GetHost().GetOwnerWindow())
            && !settingsDialog.CancelClicked)
        {
            // The dialog edits the settings object directly, so it is reapplied and rendered
            // before being saved under the engine key.
            _chartSettingsType.RestoreSettings(_chartEngine);
            _chartEngine.Render();

            var settingsEditor = new PluginSettingsEditor(GetDataLoader().GetSession(), _chartSettingsTypeId, false);
            settingsEditor.SaveSettings(_chartSettingsType.Settings);
            settingsEditor.GetDataSession().Refresh();
        }
    }

    /// <summary>
    /// Shows the chart engine's window
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs" /> instance containing the event data.</param>
    private void OnShowWindowClick(object sender, ItemClickEventArgs e)
    {
        // ReSharper disable once SuspiciousTypeConversion.Global
        ((IWindowOpener) _chartEngine).ShowWindow(GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Update the Chart Quote Interval from the ticker quotes type
    /// </summary>
    private void UpdateQuoteInterval()
    {
        // Engines that do not track intervals ignore quote type changes.
        if (!(_chartEngine is IIntervalListener))
            return;

        var df = (IIntervalListener) _chartEngine;
        switch (GetViewModel().TickerQuotesType)
        {
            case TickerQuotesType.EndOfDay:
                df.OnIntervalChanged(QuoteInterval.Day);
                break;

            case TickerQuotesType.Realtime:
                df.OnIntervalChanged(QuoteInterval.Minute);
                break;

            case TickerQuotesType.Tick:
                df.OnIntervalChanged(QuoteInterval.Second);
                break;

            // Unlisted quote types leave the current interval unchanged.
            default:
                return;
        }
    }

    /// <summary>
    /// Creates the chart settings dialog.
    /// </summary>
    private ObjectSettingsDialog CreateSettingsDialog()
    {
        return new ObjectSettingsDialog(_chartSettingsType);
    }
}

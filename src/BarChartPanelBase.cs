using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using PortfolioManager.Core;
using PortfolioManager.ObjectSetting;
using PortfolioManager.UI.Chart.Bar;
using PortfolioManager.UI.ViewPanel.Chart.Bar;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

/// <summary>
/// The bar chart view panel base.
/// </summary>
public abstract class BarChartPanelBase : AsyncViewModelBase<IEnumerable<NamedSeries>>
{
    #region Fields
    /// <summary>
    /// The object settings.
    /// </summary>
    IObjectSettings m_settings;

    /// <summary>
    /// The chart engine.
    /// </summary>
    ChartEngine m_chartEngine;

    /// <summary>
    /// The show object settings listener.
    /// </summary>
    WeakEventListener<ItemClickEventArgs> m_showObjectSettingListener;

    /// <summary>
    /// The show chart window listener.
    /// </summary>
    WeakEventListener<ItemClickEventArgs> m_showChartWindowListener;

    /// <summary>
    /// The chart view.
    /// </summary>
    ITimeSeriesSource m_chartView;

    /// <summary>
    /// The bar chart view panel model.
    /// </summary>
    readonly BarChartViewPanelModel m_model;

    /// <summary>
    /// The working copy of the model.
    /// </summary>
    BarChartQuotesHolder m_workingCopy;

    /// <summary>
    /// The user session.
    /// </summary>
    readonly UserSession m_context;

    /// <summary>
    /// The user data used to get the relevant data.
    /// </summary>
    readonly UserDataHolder m_dataSource;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs the view panel model.
    /// </summary>
    /// <param name="panelManager">The document panel manager.</param>
    /// <param name="session">The user session.</param>
    protected BarChartPanelBase(DocumentPanelManager panelManager, UserSession session)
        : base(panelManager, session.BackgroundTaskQueue)
    {
        m_context = session;
        m_dataSource = new UserDataHolder(session.GetUserId(), false, false);

        m_model = new BarChartViewPanelModel
        {
            TickerQuotesType = AppSettingsStore.Instance.UserGeneralSettings.DefaultTickerQuotesType
        };

        // The order matters: the listeners must exist before CreateBindings hands them to the
        // buttons, and the chart view must exist before the bindings read it and before the
        // interval is pushed.
        CreateEventHandlers();
        CreateBarChart();
        CreateBindings();
        HookupRefreshOnModelPropertyChange();
        // Pushes the initial quote type once, because the lazy subscription above only fires on
        // later changes.
        RefreshTickerTimeFrame();
    }
    #endregion

    #region Accessors
    /// <summary>
    /// Gets the chart view.
    /// </summary>
    protected ITimeSeriesSource GetChartView()
    {
        return m_chartView;
    }

    /// <summary>
    /// Sets the chart view.
    /// </summary>
    private void SetChartView(ITimeSeriesSource chartView)
    {
        m_chartView = chartView;
    }

    /// <summary>
    /// Gets the bar chart view panel model.
    /// </summary>
    protected BarChartViewPanelModel GetViewModel()
    {
        return m_model;
    }

    /// <summary>
    /// Gets the working copy.
    /// </summary>
    protected BarChartQuotesHolder GetWorkingCopy()
    {
        return m_workingCopy;
    }

    /// <summary>
    /// Sets the working copy.
    /// </summary>
    private void SetWorkingCopy(BarChartQuotesHolder workingCopy)
    {
        m_workingCopy = workingCopy;
    }

    /// <summary>
    /// Gets the user session.
    /// </summary>
    protected UserSession GetContext()
    {
        return m_context;
    }

    /// <summary>
    /// Gets the user data used to get the relevant data.
    /// </summary>
    protected UserDataHolder GetDataSource()
    {
        return m_dataSource;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Hooks up the refresh when the model changes.
    /// </summary>
    private void HookupRefreshOnModelPropertyChange()
    {
        GetPropertyChangedLinks().SubscribeLazy(GetViewModel(), model => model.TickerQuotesType, RefreshTickerTimeFrame);
    }

    /// <summary>
    /// Creates the event handlers.
    /// </summary>
    private void CreateEventHandlers()
    {
        m_showObjectSettingListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(ShowObjectSettings));
        m_showChartWindowListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(ShowChartWindow));
    }

    /// <summary>
    /// Create the bar chart.
    /// </summary>
    private void CreateBarChart()
    {
        var chartEngineType = AppSettingsStore.Instance.UserGeneralSettings.BarChartEngineType;

        switch (chartEngineType)
        {
            case BarChartEngineType.DXCharts:
                SetChartView(new ChartSeriesHost());
                m_settings = ChartSeriesHost.CreateSettings();
                m_chartEngine = ChartSeriesHost.CreateChartEngine();
                break;

            case BarChartEngineType.SciCharts:
                SetChartView(new ChartPanel());
                m_settings = ChartPanel.CreateSettings();
                m_chartEngine = ChartPanel.CreateChartEngine();
                break;

            default:
                throw new InvalidEnumException(chartEngineType, "Engine type");
        }

        // Stored settings are loaded into the fresh settings object only when some exist for this
        // user and engine; otherwise the engine's defaults stay.
        if (PluginSettingsEditor.HasSavedSettings(GetDataSource().GetSession(), false, m_chartEngine))
        {
            var settingsEditor = new PluginSettingsEditor(GetDataSource().GetSession(), m_chartEngine, false);
            settingsEditor.LoadSettings(m_settings.Settings);
            settingsEditor.GetDataSession().Refresh();
        }

        // Settings are applied to the view before the first render, so the chart never draws with
        // unapplied settings.
        m_settings.RestoreSettings(GetChartView());
        GetChartView().Render();

        // The chart control becomes the panel content only after it has been set up and rendered.
        CreateJob().ViewContent = GetChartView().Chart;
    }

    /// <summary>
    /// Creates the bindings.
    /// </summary>
    private void CreateBindings()
    {
        CreateJob().AddBar(ResourceStrings.Lookup(-467568800), ResourceStrings.Lookup(-467568781), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467568881), ResourceStrings.Lookup(-467568879), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);

        CreateJob().AddButton(ResourceStrings.Lookup(-467568800), ResourceStrings.Lookup(-467569443), ResourceStrings.Lookup(-467569428), ResourceStrings.Lookup(-467568781), ResourceStrings.Lookup(-467569422), m_showChartWindowListener, null);
        CreateJob().AddButton(ResourceStrings.Lookup(-467568881), ResourceStrings.Lookup(-467569515), ResourceStrings.Lookup(-467569477), ResourceStrings.Lookup(-467568879), ResourceStrings.Lookup(-467569576), m_showObjectSettingListener, null);

        CreateJob().AddComboBoxEdit(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569549), ResourceStrings.Lookup(-467569640), ResourceStrings.Lookup(-467569458), typeof(TickerQuotesType), GetViewModel(), model => model.TickerQuotesType, null);

        // The separate-window button is only enabled when the engine's view can host a window,
        // which is why ShowChartWindow can cast without checking.
        CreateJob().BarItems[ResourceStrings.Lookup(-467569443)].IsEnabled = GetChartView() is IWindowOpener;
    }

    /// <inheritdoc />
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // The subscription is disposed right after fetching, so it only lives for the duration of
        // this call.
        using (GetChartView().Subscribe())
        {
            GetChartView().GetAllSeries();
        }

        // The working copy is taken after the series are fetched, so it reflects the model at that
        // point.
        SetWorkingCopy(GetViewModel().MakeWorkingCopy());
    }

    /// <inheritdoc />
    protected override void OnLoadingCompleted(Optional<IEnumerable<NamedSeries>> state)
    {
        base.OnLoadingCompleted(state);

        // An absent state means loading produced nothing, so there are no series to feed or errors
        // to report.
        if (!state.HasValue())
        {
            return;
        }

        using (GetChartView().Subscribe())
        {
            foreach (NamedSeries seriesInfo in state.Value)
            {
                // A present result here means an error report for that series; an absent result
                // means the series loaded without error.
                var stateInfo = GetChartView().GetSeriesData(seriesInfo.Name, seriesInfo.Series);

                if (stateInfo.HasValue())
                {
                    switch (stateInfo.Value.ErrorType)
                    {
                        case ErrorReportKind.ErrorMessage:
                            LogMessage(MessageType.Error, stateInfo.Value.ErrorMessage);
                            break;

                        case ErrorReportKind.Exception:
                            LogError("Exception", stateInfo.Value.Exception);
                            break;

                        // Any error kind other than a message or an exception is rejected with an
                        // exception, so a new kind must be added here.
                        default:
                            throw new InvalidEnumException(stateInfo.Value.ErrorType, "Error type");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the object settings and stores them when accepted.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event args.</param>
    void ShowObjectSettings(object sender, ItemClickEventArgs e)
    {
        ObjectSettingsDialog settingsDialog;
        if (!DialogLauncher.TryShowDialog<ObjectSettingsDialog>(CreateSettingsDialog, out settingsDialog, GetHost().GetOwnerWindow()))
        {
            return;
        }

        // A dialog that was shown but cancelled leaves the chart and the stored settings
        // unchanged.
        if (settingsDialog.CancelClicked)
        {
            return;
        }

        // The accepted settings are applied and rendered before they are saved, so the visible
        // chart matches what gets stored.
        m_settings.RestoreSettings(GetChartView());
        GetChartView().Render();

        var settingsEditor = new PluginSettingsEditor(GetDataSource().GetSession(), m_chartEngine, false);
        settingsEditor.SaveSettings(m_settings.Settings);
        settingsEditor.GetDataSession().Refresh();
    }

    /// <summary>
    /// Shows the chart in its own window.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event args.</param>
    void ShowChartWindow(object sender, ItemClickEventArgs e)
    {
        // The cast relies on the button being enabled only for views that implement IWindowOpener.
        var windowHost = (IWindowOpener)GetChartView();
        windowHost.ShowWindow(GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Refreshes the ticker time frame.
    /// </summary>
    void RefreshTickerTimeFrame()
    {
        // Views that do not listen for intervals ignore the quote type entirely.
        var intervalListener = GetChartView() as IIntervalListener;
        if (intervalListener == null)
        {
            return;
        }

        // End of day maps to a day interval, real time to a minute and tick to a second; any other
        // value leaves the interval unchanged.
        switch (GetViewModel().TickerQuotesType)
        {
            case TickerQuotesType.EndOfDay:
                intervalListener.OnIntervalChanged(QuoteInterval.Day);
                break;

            case TickerQuotesType.Realtime:
                intervalListener.OnIntervalChanged(QuoteInterval.Minute);
                break;

            case TickerQuotesType.Tick:
                intervalListener.OnIntervalChanged(QuoteInterval.Second);
                break;
        }
    }

    /// <summary>
    /// Creates the settings dialog.
    /// </summary>
    /// <returns>Returns the settings dialog.</returns>
    ObjectSettingsDialog CreateSettingsDialog()
    {
        return new ObjectSettingsDialog(m_settings);
    }
    #endregion
}

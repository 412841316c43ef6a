/*
 * Builds an equity chart panel that plots one profit-and-loss series for each chosen trade filter.
 * The constructor sets up the chart model, the saved filter list and the current filter model,
 * then wires the toolbar commands and a date-range reset. OnLoadingStarted snapshots the model and
 * the current filter, and CreateLoadTask turns every saved filter plus that snapshot into a series
 * over one shared data state. The commands change the saved list and call Refresh.
 */
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.ViewPanel.Chart.Line;
using PortfolioManager.UI.Window.SelectTradeFilter;
using System;
using System.Collections.Generic;

using System.Linq;

public sealed partial class EquityChartPanel : LineChartPanelBase
{
    /// <summary>
    /// Live chart settings; CreateLoadTask reads m_WorkingCopy, taken in OnLoadingStarted, rather
    /// than this model.
    /// </summary>
    private readonly EquityChartViewPanelModel m_EquityChartEditor;
    private EquityChartState m_WorkingCopy;

    /// <summary>
    /// Filters the user has added; each one gives its own series next to the current filter.
    /// </summary>
    private readonly ResultList<TradeFilterSnapshot> m_TradesFilterList;
    private IReadOnlyList<TradeFilterSnapshot> m_ActiveTradesFilterList;
    private readonly TradesFilterModel m_TradesFilter;
    /// <summary>
    /// Snapshot of m_TradesFilter from the last OnLoadingStarted; it is null until the first load
    /// starts, which the add command checks.
    /// </summary>
    private TradeFilterSnapshot m_CurrentTradesFilter;

    private WeakEventListener<ItemClickEventArgs> m_SelectAllCommand;
    private WeakEventListener<ItemClickEventArgs> m_AddCurrentCommand;
    private WeakEventListener<ItemClickEventArgs> m_ReplaceCurrentCommand;
    private WeakEventListener<ItemClickEventArgs> m_OpenSelectTradeFilterDialogCommand;

    public EquityChartPanel(DocumentPanelManager owner, UserSession session) : base(owner, session)
    {
        m_EquityChartEditor = new EquityChartViewPanelModel
        {
            BaseCurrencyObject = GetDataLoader().UserObject.CurrencyObject,
            TradeFilterModeType = TradeFilterModeType.All
        };

        m_TradesFilterList = new ResultList<TradeFilterSnapshot>();
        m_TradesFilter = new TradesFilterModel();

        InitializeCommand();
        InitializeControlCommand();
        InitializeObserver();
        InitializeDateTimeRange();
    }

    private void InitializeObserver()
    {
        // A change of quote type resets the date range to that type's default window.
        GetPropertyChangedLinks().SubscribeLazy(GetViewModel(), model => model.TickerQuotesType, InitializeDateTimeRange);
    }

    private void InitializeCommand()
    {
        m_SelectAllCommand = new WeakEventListener<ItemClickEventArgs>((a, b) =>
        {
            // Clearing the saved filters leaves only the current filter to plot.
            m_TradesFilterList.Clear();
            Refresh();
        });

        m_AddCurrentCommand = new WeakEventListener<ItemClickEventArgs>((a, b) =>
        {
            // Before the first load starts there is no snapshot, so the command does nothing.
            if (m_CurrentTradesFilter != null)
            {
                m_TradesFilterList.Add(m_CurrentTradesFilter);
                Refresh();
            }
        });

        // Replacing needs no list change: the current filter is always the last active entry and
        // is copied again from m_TradesFilter in OnLoadingStarted.
        m_ReplaceCurrentCommand = new WeakEventListener<ItemClickEventArgs>(ReplacePanel_Handler);

        m_OpenSelectTradeFilterDialogCommand = new WeakEventListener<ItemClickEventArgs>(OpenSelectTradeFilterDialog_Handler);
    }

    /// <summary>
    /// Both strings equal their own field names, PanelIdentifier and PanelTitle.
    /// </summary>
    public static string PanelIdentifier = $"{nameof(PanelIdentifier)}";
    public static string PanelTitle = $"{nameof(PanelTitle)}";
    private void InitializeDateTimeRange()
    {
        // Both ends are cut to midnight by .Date. Example for Tick with a one-day margin at 14:00:
        // start is yesterday's midnight and end is tomorrow's midnight, so the end falls short of
        // now plus the margin.
        TimeSpan timeSpanIncrease = DateOffsets.GetRangeMargin();
        switch (GetViewModel().TickerQuotesType)
        {
            // End-of-day and realtime differ only in the lookback used for the start.
            case TickerQuotesType.EndOfDay:
                {
                    DateTime minTime = DateTime.Now;
                    minTime = minTime.Subtract(DateOffsets.GetEndOfDayLookback());
                    m_EquityChartEditor.DateTimeRange.Start = minTime.Date;
                    DateTime maxTime = DateTime.Now;
                    maxTime = maxTime.Add(timeSpanIncrease);
                    m_EquityChartEditor.DateTimeRange.End = maxTime.Date;
                    break;
                }
            case TickerQuotesType.Realtime:
                {
                    DateTime minTime = DateTime.Now;
                    minTime = minTime.Subtract(DateOffsets.GetRealtimeLookback());
                    m_EquityChartEditor.DateTimeRange.Start = minTime.Date;
                    DateTime maxTime = DateTime.Now;
                    maxTime = maxTime.Add(timeSpanIncrease);
                    m_EquityChartEditor.DateTimeRange.End = maxTime.Date;
                    break;
                }
            case TickerQuotesType.Tick:
                DateTime minTime2 = DateTime.Now;
                minTime2 = minTime2.Subtract(timeSpanIncrease);
                m_EquityChartEditor.DateTimeRange.Start = minTime2.Date;
                DateTime maxTime2 = DateTime.Now;
                maxTime2 = maxTime2.Add(timeSpanIncrease);
                m_EquityChartEditor.DateTimeRange.End = maxTime2.Date;
                break;
            // An unknown quote type throws instead of leaving the previous range in place.
            default: throw new InvalidEnumException(GetViewModel().TickerQuotesType, nameof(TickerQuotesType));
        }
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();

        // CreateLoadTask reads m_WorkingCopy and m_ActiveTradesFilterList, so the load depends on
        // these copies.
        m_WorkingCopy = m_EquityChartEditor.MakeWorkingCopy();
        m_CurrentTradesFilter = m_TradesFilter.MakeWorkingCopy();

        // The current filter is appended after the saved ones, so it is always the last active
        // entry and its series gets the highest index.
        m_ActiveTradesFilterList = EnumerableExtensions.ToBufferedList(m_TradesFilterList.Select(a => a).Concat(SequenceExtensions.ToSingleEnumerable(m_CurrentTradesFilter)));
    }


    protected override Optional<IEnumerable<SeriesEntry>> CreateLoadTask()
    {
        // Without a valid range or a base currency no series is built and an empty optional is
        // returned.
        if (m_WorkingCopy.GetDateTimeRange().IsValid(false) && !(m_WorkingCopy.GetBaseCurrency() == null))
        {
            TickerQuotesType tickerQuotesType = GetWorkingCopy().GetTickerQuotesType();

            TypeSafeObjectID<CurrencyObject> currencyID = m_WorkingCopy.GetBaseCurrency().TypeSafeCurrencyObjectID;
            TradeFilterModeType tradeFilterType = m_WorkingCopy.GetTradeFilterMode();
            // One fresh state with auto-update off, set to the chosen quote type, is shared by
            // every filter in the loop.
            BusinessModelStateImpl task = new BusinessModelStateImpl(GetEnvironment(), state =>
            {
                state.SetTickerQuotesType(tickerQuotesType);
                state.SetAutoUpdate(false);
            });
            // The currency is looked up again by ID in the new state's session; if it cannot be
            // found the load ends empty.
            if (!task.Session.TryGetObject<CurrencyObject>(currencyID, out CurrencyObject outCurrency))
            {
                LogMessage(MessageType.Error, $"Failed to retrieve currency object => {m_WorkingCopy.GetBaseCurrency().Name}");
                return OptionFactory.GetSharedInstance();
            }

            task.DataRange.ExtendRange(true, m_WorkingCopy.GetDateTimeRange());

            ResultList<SeriesEntry> list = new ResultList<SeriesEntry>();

            for (int i = 0; i < m_ActiveTradesFilterList.Count; i++)
            {
                // The criteria list is rebuilt for each filter so nothing carries over: status and
                // date range first, then the filter's own criteria.
                task.TradeFilterList.ClearItems();
                task.TradeFilterList.AddItem(TradeFilterCriteria.ForTradeStatus(tradeFilterType));
                task.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(m_WorkingCopy.GetDateTimeRange()));

                m_ActiveTradesFilterList[i].ApplyFilters(task.TradeFilterList);
                TradesList tradeList = new TradesList(task, outCurrency);
                // Filters that match no trades add no series, so names keep the filter index and
                // may skip numbers, e.g. ItemName_0 then ItemName_2.
                if (tradeList.Count > 0)
                {
                    ProfitLossAggregator generator = new ProfitLossAggregator(task, tradeList, tickerQuotesType, task.BusinessModelCache.GetCurrency(outCurrency), m_WorkingCopy.GetDateTimeRange());
                    ValueTimeSeries seriesItem = generator.CalculateSeries();
                    SeriesEntry dataSeries = new SeriesEntry { Name = $"ItemName_{i}", Series = seriesItem };

                    list.Add(dataSeries);
                }
                else
                {
                    LogMessage(MessageType.Info, "No trades found for current criteria");
                }
            }

            // An empty list is still returned as a value when no filter matched.
            return OptionFactory.Some<IEnumerable<SeriesEntry>>(list);
        }
        else
        {
            LogMessage(MessageType.Error, "Select at least one ticker for analysis!");
            return OptionFactory.GetSharedInstance();
        }
    }

    private void OpenSelectTradeFilterDialog_Handler(object sender, ItemClickEventArgs e)
    {
        DialogLauncher.ShowDialogSafely(() =>
        {
            // The dialog gets the same m_TradesFilter instance that OnLoadingStarted copies from.
            Views.SelectTradeFilterWindow dialog = new Views.SelectTradeFilterWindow(GetEnvironment().GetUserId(), m_TradesFilter);
            return dialog;
        }, GetHost().GetOwnerWindow());
    }

    private void ReplacePanel_Handler(object sender, ItemClickEventArgs e)
    {
        Refresh();
    }
}

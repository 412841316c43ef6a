using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed class UpcomingDividendsPanel : GridViewPanelBase<StockTicker, IReadOnlyDictionary<TickerKey, StockTicker>>
{
    private IReadOnlyDictionary<TickerKey, StockTicker> _StockTickerDictionary;
    private readonly UpcomingDividendsGridViewPanelModel _model;
    private UpcomingDividendsFilter _workingFilter;
    private WeakEventListener<MessageEventArgs> TickerCacheUpdated;
    private WeakEventListener<ItemClickEventArgs> EditTickerButtonClickEventHandler;
    private WeakEventListener<ItemClickEventArgs> ReloadTickersButtonClickEventHandler;

    /// <summary>
    ///     Constructor
    /// </summary>
    public UpcomingDividendsPanel(DocumentPanelManager panelManager, UserSession userSession)
        : base(panelManager, userSession, ResourceStrings.Lookup(-467576379))
    {
        /*
         * Setup..
         */
        _model = new UpcomingDividendsGridViewPanelModel();
        // The listeners must exist before the grid and menus are built, because the row menu and
        // ribbon buttons are given these listener fields; built in a different order, they would
        // receive null handlers.
        SetupEventHandlers();
        SetupGrid();
        SetupRowCellMenu();
        SetupMenuItems();

        /*
         * Update grid control content..
         */
        CreateJob().ViewContent = GetGrid().Grid;
        // Subscribing comes last, so a reload message can only arrive once the grid content is in
        // place.
        SubscribeToEvents();
    }

    #region Event Handlers..

    /// <summary>
    ///     This method is responsible for creating the listeners used by the panel..
    /// </summary>
    private void SetupEventHandlers()
    {
        // Any other message code that reaches this listener is ignored.
        TickerCacheUpdated = new WeakEventListener<MessageEventArgs>(new EventHandler<MessageEventArgs>((sender, message) =>
        {
            switch (message.Message)
            {
                // A full reload rebuilds the whole list, while ReloadTicker below refreshes one
                // row in place.
                case Views.MessageType.ReloadTickers:
                    Refresh();
                    break;

                case Views.MessageType.ReloadTicker:
                    OnReloadTickerReceived(message);
                    break;
            }
        }));

        EditTickerButtonClickEventHandler = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(EditTickerButtonClickEvent));
        ReloadTickersButtonClickEventHandler = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(ReloadTickersButtonClickEvent));
    }

    #endregion

    #region Base Class Method Implementations..

    /// <summary>
    ///     This event subscriber is responsible for subscribing to events when they are raised..
    /// </summary>
    private void SubscribeToEvents()
    {
        /*
         * Global..
         */
        #region Global

        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTickers, GetSession(), TickerCacheUpdated, true);
        // Both codes share one listener, and the switch above tells them apart.
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTicker, GetSession(), TickerCacheUpdated, true);

        #endregion
    }

    /// <summary>
    ///     This method is responsible for adding the edit button to the row cell menu of the grid.
    /// </summary>
    private void SetupRowCellMenu()
    {
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576719), ResourceStrings.Lookup(-467479502), ResourceStrings.Lookup(-467576265), EditTickerButtonClickEventHandler);
    }

    /// <summary>
    ///     This method is responsible for setting up the menu items within the Ribbon UI.
    /// </summary>
    private void SetupMenuItems()
    {
        #region Add Bars

        CreateJob().AddBar(ResourceStrings.Lookup(-467576333), ResourceStrings.Lookup(-467576423), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467576415), ResourceStrings.Lookup(-467576511), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571580), 0);

        #endregion

        #region Add Buttons

        CreateJob().AddButton(ResourceStrings.Lookup(-467576333), ResourceStrings.Lookup(-467576719), ResourceStrings.Lookup(-467479502), ResourceStrings.Lookup(-467576423),
            ResourceStrings.Lookup(-467576265), EditTickerButtonClickEventHandler, null);

        // CheckEdit
        CreateJob().AddCheckEdit<UpcomingDividendsGridViewPanelModel>(ResourceStrings.Lookup(-467576415), ResourceStrings.Lookup(-467576480), ResourceStrings.Lookup(-467576564),
            ResourceStrings.Lookup(-467576511), _model, model => model.ShowOnlyApplicable, null);

        CreateJob().AddButton(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571668), ResourceStrings.Lookup(-467571580), ResourceStrings.Lookup(-467571580),
            ResourceStrings.Lookup(-467572202), ReloadTickersButtonClickEventHandler, null);

        #endregion
    }

    /// <summary>
    ///     This method is responsible for setting up the columns of the grid.
    /// </summary>
    private void SetupGrid()
    {
        /*
         * Setup BASIC Columns
         */
        #region BASIC Columns

        GetGrid().AddConverterColumn(_ => _.Market.Name, ResourceStrings.Lookup(-467429710), options => options.SetSortAscending(true));
        GetGrid().AddConverterColumn(_ => _.Symbol, ResourceStrings.Lookup(-467431587), options => options.SetSortAscending(true));
        GetGrid().AddConverterColumn(_ => _.Description, ResourceStrings.Lookup(-467417051), null);
        GetGrid().AddConverterColumn(_ => _.Currency.Code, ResourceStrings.Lookup(-467532118), null);
        GetGrid().AddTypeColumn(_ => _.LatestHistoricalDividendOrDefault.ExDividendDate, ResourceStrings.Lookup(-467576544), ResourceStrings.Lookup(-467574621), null);
        GetGrid().AddTypeColumn(_ => _.LatestHistoricalDividendOrDefault.DividendPayDate, ResourceStrings.Lookup(-467575093), ResourceStrings.Lookup(-467574621), null);
        GetGrid().AddCheckColumn(_ => _.LatestHistoricalDividendOrDefault.DividendRatePerUnit, ResourceStrings.Lookup(-467575074), false, null);
        GetGrid().AddCheckColumn(_ => _.TrailingAnnualDividendRatePerUnit, ResourceStrings.Lookup(-467575063), false, null);
        GetGrid().AddObjectColumn(_ => _.TrailingAnnualDividendYield, ResourceStrings.Lookup(-467575160), false, null);
        GetGrid().AddCheckColumn(_ => _.ForwardAnnualDividendRatePerUnit, ResourceStrings.Lookup(-467575151), false, null);
        GetGrid().AddObjectColumn(_ => _.ForwardAnnualDividendYield, ResourceStrings.Lookup(-467575105), false, null);

        #endregion
    }

    /// <summary>
    ///     This method is responsible for handling the reload tickers clicked event..
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReloadTickersButtonClickEvent(object sender, ItemClickEventArgs e)
    {
        Refresh();
    }

    /// <summary>
    ///     This method is responsible for handling the edit ticker clicked event..
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EditTickerButtonClickEvent(object sender, ItemClickEventArgs e)
    {
        EditTicker();
    }

    /// <summary>
    ///     This method is responsible for updating a single ticker of the grid when a message is received..
    /// </summary>
    private void OnReloadTickerReceived(MessageEventArgs message)
    {
        var tickerKey = TickerKey.FromMessageData(message.Data);
        // The dictionary is null while a load is running (BeginWorkingCopy clears it) or after a
        // load that produced no value, so a single-ticker message arriving then is dropped. The
        // full load will fetch fresh quote data anyway.
        if (_StockTickerDictionary != null)
        {
            // Only tickers already shown in the grid are updated. A ticker without IReadOnlyStockInfo
            // quote data keeps its old values, and no warning is posted here.
            if (_StockTickerDictionary.TryGetValue(tickerKey, out var stockTicker) &&
                QuoteSeriesLoader.TryGetQuoteData(GetUserSession().GetNotifier(), tickerKey, out var summary) && summary is IReadOnlyStockInfo stockInfo)
                stockTicker.Update(stockInfo);
        }
    }

    /// <inheritdoc />
    /// <summary>
    ///     This method is responsible for clearing the loaded content and taking a working copy of the model..
    /// </summary>
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        // Clearing the dictionary first stops OnReloadTickerReceived from updating tickers that
        // belong to the previous result while new data is loading.
        _StockTickerDictionary = null;
        // The load reads this snapshot of the filter, not the live model, so toggling "show only
        // applicable" during a load does not change the running query.
        _workingFilter = _model.MakeWorkingCopy();
    }

    /// <inheritdoc />
    /// <summary>
    ///     This method is responsible for keeping the <see cref="_StockTickerDictionary" /> content of the result
    ///     provided..
    /// </summary>
    /// <param name="result"></param>
    protected override void OnLoadingCompleted(Optional<ListValuePair<StockTicker, IReadOnlyDictionary<TickerKey, StockTicker>>> result)
    {
        base.OnLoadingCompleted(result);
        // When there is no result, the dictionary stays null from BeginWorkingCopy, and
        // single-ticker updates stay disabled until a load succeeds.
        if (!result.HasValue())
            return;

        /*
         * Set to hold result..
         */
        _StockTickerDictionary = result.Value.GetValue();
    }

    /// <inheritdoc />
    /// <summary>
    ///     This method is responsible for loading the stock tickers that have dividend information..
    /// </summary>
    protected override Optional<ListValuePair<StockTicker, IReadOnlyDictionary<TickerKey, StockTicker>>> CreateLoadTask()
    {
        var state = new BusinessModelStateImpl(GetUserSession());

        IEnumerable<StockTickerObject> objects;
        // Applicable means tickers that have open trades. Otherwise every stock ticker in the
        // session is a candidate.
        if (_workingFilter.GetShowOnlyApplicable())
            objects = TickerCache.QueryStockTickersWithOpenTrades(state.Session.GetSession().CreateUnitOfWork(), false);
        else
            objects = state.Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection;

        var filter = new StockTickerList(state, objects.Select(stockTickerObject => state.BusinessModelCache.GetStockTicker(state, stockTickerObject)));
        var tickerDictionary = new Dictionary<TickerKey, StockTicker>();
        var tickerList = new ResultList<StockTicker>();

        // The dividend filter must be added before ApplyFilters, or BusinessModels would still
        // hold the unfiltered set.
        filter.AddDividendFilter();
        filter.ApplyFilters();

        foreach (var stockTicker in filter.BusinessModels)
        {
            // A ticker is shown only if quote data exists and is an IReadOnlyStockInfo, because the yield
            // columns come from Update. Any other ticker is left out and reported as a warning, so
            // a missing quote never ends the load.
            if (QuoteSeriesLoader.TryGetQuoteData(GetUserSession().GetNotifier(), stockTicker.TickerKey, out var summary) && summary is IReadOnlyStockInfo stockInfo)
            {
                stockTicker.Update(stockInfo);
                tickerList.Add(stockTicker);
                // The list and the dictionary always receive the same tickers. Dictionary.Add
                // throws if two business models share a TickerKey.
                tickerDictionary.Add(stockTicker.TickerKey, stockTicker);
            }
            else
            {
                var text = string.Format(ResourceStrings.Lookup(-467575206), stockTicker.Symbol);
                LogMessage(MessageType.Warning, text);
            }
        }

        return new ListValuePair<StockTicker, IReadOnlyDictionary<TickerKey, StockTicker>>(tickerList, tickerDictionary);
    }

    #endregion

    #region Methods..

    /// <summary>
    ///     This method is responsible for opening the income window for the selected item..
    /// </summary>
    private void EditTicker()
    {
        /*
         * Check that the object is valid..
         */
        if (!ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
            return;

        var stockTicker = GetGrid().SelectedItem;

        /*
         * Create session and resolve ticker..
         */
        var session = new UserDataHolder(GetUserSession().GetUserId(), false, false);

        // The ticker is looked up again by id in the new session, so the dialog edits that
        // session's own object. If the lookup fails, an error box is shown and no window opens.
        if (session.TryGetObject<StockTickerObject>(stockTicker.StockTickerObject.TypeSafeStockTickerObjectID, out var stockTickerObject))
        {
            // Each value is null when the ticker has no historical dividend; the overload below
            // supplies the defaults.
            EditTicker(session, stockTickerObject, stockTickerObject.LatestHistoricalDividendObjectOrDefault?.ExDividendDate,
                stockTickerObject.LatestHistoricalDividendObjectOrDefault?.DividendPayDate,
                stockTickerObject.LatestHistoricalDividendObjectOrDefault?.DividendRatePerUnit);
            return;
        }

        DevExpress.Xpf.Core.DXMessageBox.Show(GetHost().GetOwnerWindow(), ResourceStrings.Lookup(-467575295), ResourceStrings.Lookup(-467439702),
            MessageBoxButton.OK, MessageBoxImage.Hand);
    }

    /// <summary>
    ///     This method opens the income window for the <see cref="StockTickerObject"/> given, prefilled with the
    ///     dividend dates and rate.
    /// </summary>
    private void EditTicker(UserDataHolder session, StockTickerObject stockTickerObject, DateTime? exDate, DateTime? payDate, decimal? dividend)
    {
        DialogLauncher.ShowDialogSafely(() =>
        {
            // The window receives the splits from the new session that also holds the ticker
            // object.
            var window = new NewAustralianDividendWindow(GetUserSession(), session.GetSplits().Incomes());

            window.ViewModel().IncomeWindowPageOneModel.SelectedMarketObject = stockTickerObject.MarketObject;
            window.ViewModel().AustralianDividendObject.StockTickerObject = stockTickerObject;
            // A missing ex-date or pay date falls back to the current time, and a missing rate
            // falls back to zero, so the window always opens with values the user can correct.
            window.ViewModel().AustralianDividendObject.ExIncomeDate = ChainExtensions.SelectOrFallback(exDate, date => date.Value, DateTime.Now);
            window.ViewModel().AustralianDividendObject.IncomePaymentDate = ChainExtensions.SelectOrFallback(payDate, date => date.Value, DateTime.Now);
            window.ViewModel().AustralianDividendObject.RatePerUnit = ChainExtensions.SelectOrFallback(dividend, rate => rate.Value, decimal.Zero);

            return window;
        }, GetHost().GetOwnerWindow());
    }

    #endregion
}

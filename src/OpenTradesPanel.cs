/*
 * Shows open trades in a grid panel and keeps the rows up to date. The constructor adds a
 * trade-status criterion to the portfolio filter, builds one listener per action, defines the
 * columns, row menu and toolbar, links property changes, and subscribes to reload messages last.
 * Each load runs in three steps: OnLoadingStarted copies the settings and the list filter and
 * clears TradeLookup, CreateLoadTask builds the trade list plus a ticker index from those copies,
 * and OnLoadingCompleted stores the index. A quote message for one ticker updates prices and
 * conversion rates in place through that index, and every other subscribed message reloads the
 * whole panel. Row actions work on the grid's SelectedItem and open dialogs or launch a catalog
 * entry chosen by the trade's instrument type.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Trade;
using PortfolioManager.UI.Window.SelectTradeFilter;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class OpenTradesPanel : GridViewPanelBase<TradeBase, TickerTradeLookup>
{
    #region Construction

    /// <summary>
    /// Keeps the filter-source settings together with the status criterion added in the
    /// constructor. Nothing here removes items from it, so every load in CreateLoadTask starts from
    /// the same criteria whatever ShowAll says.
    /// </summary>
    private readonly PortfolioFilter PortfolioFilter;

    /// <summary>
    /// Live settings bound to the toolbar: the date range items, the quote type combo box and
    /// ShowAll. Loads read a copy of it, but PriceQuoteUpdateEventSink and TargetQuoteTypeChanged
    /// read its TickerQuotesType directly.
    /// </summary>
    private readonly OpenTradesGridViewPanelModel SettingsModel;

    /// <summary>
    /// Copy of SettingsModel taken in OnLoadingStarted and read by CreateLoadTask and
    /// ApplyTradeOptions. Edits made to the toolbar during a load therefore do not reach that load.
    /// It is not assigned until the first load starts.
    /// </summary>
    private OpenTradesSettingsSnapshot SettingsSnapshot;

    /// <summary>
    /// Live list filter that the filter window edits directly. It is read only through the copy
    /// below.
    /// </summary>
    private readonly TradesFilterModel TradeListFilter;

    /// <summary>
    /// Copy of TradeListFilter taken in OnLoadingStarted. CreateLoadTask applies it only when
    /// ShowAll is false.
    /// </summary>
    private TradeFilterSnapshot TradeListFilterSnapshot;

    /// <summary>
    /// Index from ticker keys to trades and expenses, built by CreateLoadTask. It is null from
    /// OnLoadingStarted until a load completes with a value, and it stays null if the load produced
    /// none.
    /// </summary>
    private TickerTradeLookup TradeLookup;

    /// <summary>
    /// The order of the setup calls matters. The listeners must exist before the row menu and
    /// toolbar register them, and the toolbar items must exist before UpdateShowAllButtons looks
    /// them up by key. Subscribing comes last because the message sink is created in
    /// CreateActionInterfaces.
    /// </summary>
    public OpenTradesPanel(DocumentPanelManager PanelManager, UserSession Session, IFilterSource FilterSource, bool InitialOpen)
        : base(PanelManager, Session, InitialOpen ? ResourceStrings.Lookup(-467576976) : ResourceStrings.Lookup(-467577020))
    {
        // The status criterion is added to the settings returned by the filter source. Every later
        // load in CreateLoadTask includes it.
        PortfolioFilter = FilterSource.GetSettings();

        // The same flag picks the panel title in the base call and the status mode added to the
        // filter, so the title and the loaded trades stay in line. Exactly one status criterion is
        // added.
        if (InitialOpen)
        {
            PortfolioFilter.AddItem(TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.InitialOpen));
        }
        else
        {
            PortfolioFilter.AddItem(TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.CurrentlyOpen));
        }

        // Both models must exist before SetupBarItems binds toolbar items to SettingsModel and
        // before LinkPropertyChanges subscribes to it.
        SettingsModel = new OpenTradesGridViewPanelModel();
        TradeListFilter = new TradesFilterModel();

        // Fills the listener fields that SetupRowCellMenu and SetupBarItems pass on.
        CreateActionInterfaces();
        SetupGridFieldLayout();
        // The row menu buttons start disabled through DisableItem. UpdateSelectedTradeButtons
        // enables them later.
        SetupRowCellMenu();
        SetupBarItems();
        LinkPropertyChanges();
        // Applies the current ShowAll value to the filter items right away, without waiting for a
        // property change.
        UpdateShowAllButtons();

        // The code relies on CreateJob() returning the same object on every call. SetupBarItems
        // adds items through it, and the update methods later look those items up in its BarItems
        // by key.
        CreateJob().ViewContent = TradeWindowHelper.SelectedElement(GetGrid());

        // From here on, the reload messages listed in SubscribeToMessages reach
        // PortfolioEventSink.
        SubscribeToMessages();
    }
    #endregion
    #region Action Interface Pointers

    /// <summary>
    /// One sink serves all eight subscribed message types and branches on the message type inside.
    /// </summary>
    private WeakEventListener<MessageEventArgs> PortfolioEventSink;

    /// <summary>
    /// Each listener is kept in a field so the same instance can be registered on both the toolbar
    /// item and the row menu button for that action.
    /// </summary>
    private WeakEventListener<ItemClickEventArgs> RemoveTradeActionInterface;
    private WeakEventListener<ItemClickEventArgs> EditTradeActionInterface;
    private WeakEventListener<ItemClickEventArgs> TradeActionInterface;
    private WeakEventListener<ItemClickEventArgs> RecalculateTradeActionInterface;
    private WeakEventListener<ItemClickEventArgs> CloseTradeActionInterface;
    private WeakEventListener<ItemClickEventArgs> AddAustralianDividendActionInterface;
    private WeakEventListener<ItemClickEventArgs> AddDividendActionInterface;
    private WeakEventListener<ItemClickEventArgs> AddTrustDistributionActionInterface;
    private WeakEventListener<ItemClickEventArgs> ShowTradeDetailsActionInterface;
    private WeakEventListener<ItemClickEventArgs> InstrumentFormulaActionInterface;
    private WeakEventListener<ItemClickEventArgs> PositionFormulaActionInterface;
    private WeakEventListener<ItemClickEventArgs> TradeFormulaActionInterface;
    private WeakEventListener<ItemClickEventArgs> ReloadTradesActionInterface;
    private WeakEventListener<ItemClickEventArgs> SelectFilterActionInterface;

    /// <summary>
    /// Only creates the listeners; no handler runs here. Some actions are inline delegates and
    /// others point to named methods further down.
    /// </summary>
    private void CreateActionInterfaces()
    {
        PortfolioEventSink =
            new WeakEventListener<MessageEventArgs>(
                new EventHandler<MessageEventArgs>(
                    delegate (object Sender, MessageEventArgs PortfolioEventArgs)
                    {
                        // ReloadTicker carries a single ticker key, so only that ticker's rows are
                        // updated in place without a reload.
                        if (PortfolioEventArgs.Message == Views.MessageType.ReloadTicker)
                        {
                            PriceQuoteUpdateEventSink(PortfolioEventArgs);
                        }
                        else
                        {
                            // Any other message type reloads everything, which goes through
                            // OnLoadingStarted and rebuilds TradeLookup.
                            Refresh();
                        }
                    }
                )
            );

        RemoveTradeActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleRemoveTradeActionInterface));

        EditTradeActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        // The edit runs only when ValidateNotNull returns true for the current
                        // selection.
                        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
                        {
                            // Reads the selection once, so the id below comes from the trade that
                            // passed the check.
                            TradeBase Trade = GetGrid().SelectedItem;

                            // Opens the open-trade editor for the selected row, identified by its
                            // open trade id.
                            TradeWindowHelper.EditOpenPortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(),
                                Trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
                        }
                    }
                )
            );

        TradeActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(OnTradeActionClick));

        RecalculateTradeActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleRecalculateTradeActionInterface));

        CloseTradeActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleCloseTradeActionInterface));

        // Both dividend-style actions pass a dialog builder to WithSelectedStockTicker, which
        // resolves the stock ticker first.
        AddAustralianDividendActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        WithSelectedStockTicker(ShowAustralianDividendWindow);
                    }
                )
            );

        AddDividendActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleAddDividendActionInterface));

        AddTrustDistributionActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        WithSelectedStockTicker(ShowTrustDistributionWindow);
                    }
                )
            );

        ShowTradeDetailsActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleShowTradeDetailsActionInterface));

        // Instrument formula: writes the selected trade into a parameter dictionary, picks a
        // catalog entry by instrument type and launches it with those parameters.
        InstrumentFormulaActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
                        {
                            // The dictionary is wrapped as a one-element sequence because the
                            // writer takes a sequence of dictionaries. It fills this single
                            // instance in place before Launch reads it.
                            Dictionary<string, object> Parameters = new Dictionary<string, object>();
                            TradeDictionaryWriter.WriteTrade(GetGrid().SelectedItem,
                                SequenceExtensions.ToSingleEnumerable<Dictionary<string, object>>(Parameters));

                            DomainEntryBase Entry;
                            // Example: a Futures trade launches the entry from
                            // GetQuantityChildEntry with the parameters written for that trade.
                            // Each of the four handled types has its own entry.
                            switch (GetGrid().SelectedItem.InstrumentType)
                            {
                                case InstrumentType.Forex:
                                    Entry = DomainCatalog.Current().GetCommissionChildEntry();
                                    break;
                                case InstrumentType.Futures:
                                    Entry = DomainCatalog.Current().GetQuantityChildEntry();
                                    break;
                                case InstrumentType.Share:
                                    Entry = DomainCatalog.Current().GetInstrumentEntry();
                                    break;
                                case InstrumentType.ShareMargin:
                                    Entry = DomainCatalog.Current().GetPriceChildEntry();
                                    break;
                                default:
                                    // Any InstrumentType other than the four cases throws, and
                                    // nothing is launched.
                                    throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType,
                                        ResourceStrings.Lookup(-467578686));
                            }

                            // Launch receives the dictionary that the writer filled above.
                            ActionLauncher.Launch(GetUserSession(), Entry, Parameters, GetHost().GetOwnerWindow());
                        }
                    }
                )
            );

        PositionFormulaActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandlePositionFormulaActionInterface));

        // Trade formula: the same pattern as the instrument formula, but it uses
        // TradeRowWriter.AppendTradeFieldsByType and the trade-level catalog entries.
        TradeFormulaActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
                        {
                            Dictionary<string, object> Parameters = new Dictionary<string, object>();
                            TradeRowWriter.AppendTradeFieldsByType(GetGrid().SelectedItem,
                                SequenceExtensions.ToSingleEnumerable<Dictionary<string, object>>(Parameters));

                            DomainEntryBase Entry;
                            // The mapping is parallel to the instrument formula. For example,
                            // Share maps to GetTradeEntry here and to GetInstrumentEntry there.
                            switch (GetGrid().SelectedItem.InstrumentType)
                            {
                                case InstrumentType.Forex:
                                    Entry = DomainCatalog.Current().GetTradeCommissionEntry();
                                    break;
                                case InstrumentType.Futures:
                                    Entry = DomainCatalog.Current().GetTradeQuantityEntry();
                                    break;
                                case InstrumentType.Share:
                                    Entry = DomainCatalog.Current().GetTradeEntry();
                                    break;
                                case InstrumentType.ShareMargin:
                                    Entry = DomainCatalog.Current().GetTradePriceEntry();
                                    break;
                                default:
                                    // An unhandled instrument type throws before Launch is called.
                                    throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType,
                                        ResourceStrings.Lookup(-467578711));
                            }

                            ActionLauncher.Launch(GetUserSession(), Entry, Parameters, GetHost().GetOwnerWindow());
                        }
                    }
                )
            );

        // The manual reload button takes the same path as a non-ticker reload message.
        ReloadTradesActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(
                    delegate (object a, ItemClickEventArgs b)
                    {
                        Refresh();
                    }
                )
            );

        // Opens the filter window. Its edits apply at the next load, not immediately.
        SelectFilterActionInterface =
            new WeakEventListener<ItemClickEventArgs>(
                new EventHandler<ItemClickEventArgs>(HandleSelectFilterActionInterface));
    }

    /// <summary>
    /// Subscribes the shared sink to eight message types, all scoped to this panel's session. Only
    /// ReloadTicker is handled without a full reload.
    /// </summary>
    private void SubscribeToMessages()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadOpenTrades, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTrades, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTickers, GetSession(), PortfolioEventSink, true);
        // The only subscription whose message the sink treats as a single-ticker quote update.
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTicker, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadBrokerageFormulas, GetSession(), PortfolioEventSink, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAccounts, GetSession(), PortfolioEventSink, true);
    }

    /// <summary>
    /// Links the three property changes that need a reaction before the next load happens.
    /// </summary>
    private void LinkPropertyChanges()
    {
        // Toggles the three filter toolbar items whenever ShowAll changes.
        GetPropertyChangedLinks().SubscribeLazy(SettingsModel, Model => Model.ShowAll, UpdateShowAllButtons);
        // A quote type change reprices the loaded rows at once instead of reloading them.
        GetPropertyChangedLinks().SubscribeLazy(SettingsModel, Model => Model.TickerQuotesType, TargetQuoteTypeChanged);
        // A selection change enables or disables the row actions on the toolbar and in the row
        // menu.
        GetPropertyChangedLinks().SubscribeLazy(GetGrid(), Grid => Grid.SelectedItem, UpdateSelectedTradeButtons);
    }
    #endregion
    #region Trade Action Framework

    /// <summary>
    /// Runs before each load. The copies taken here pin the settings and filter that CreateLoadTask
    /// will use.
    /// </summary>
    protected override void OnLoadingStarted()
    {
        // Runs the base start logic before this panel's own state is reset.
        base.OnLoadingStarted();

        SettingsSnapshot = SettingsModel.MakeWorkingCopy();
        TradeListFilterSnapshot = TradeListFilter.MakeWorkingCopy();
        // Clearing the index makes PriceQuoteUpdateEventSink and TargetQuoteTypeChanged skip work
        // until the new index is stored.
        TradeLookup = null;
    }

    /// <summary>
    /// Builds the loader and its filter list, loads the trades, then indexes by currency-pair
    /// ticker key the trades and expenses whose conversion rates must follow quote messages. It
    /// returns the trades paired with a TickerTradeLookup.
    /// </summary>
    protected override Optional<ListValuePair<TradeBase, TickerTradeLookup>> CreateLoadTask()
    {
        // ApplyTradeOptions is handed to the loader and reads SettingsSnapshot, so every trade in
        // one load uses the same quote type.
        BusinessModelStateImpl TradeLoader = new BusinessModelStateImpl(GetUserSession(), ApplyTradeOptions);

        // The portfolio criteria, including the status criterion, are applied whether ShowAll is
        // on or off.
        TradeLoader.TradeFilterList.AddItems(PortfolioFilter.GetItems());

        // When ShowAll is true, both the date range and the list filter are skipped, leaving only
        // the portfolio criteria.
        if (SettingsSnapshot.GetShowAll() == false)
        {
            // If the date range is not valid, an error message is shown but loading carries on
            // without a date criterion. The user still sees trades, filtered only by status and
            // the list filter.
            if (SettingsSnapshot.GetDateRange().IsValid(false))
            {
                TradeLoader.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(SettingsSnapshot.GetDateRange()));
            }
            else
            {
                LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
            }

            // Adds the list filter's criteria from the copy to the loader's filter list.
            TradeListFilterSnapshot.ApplyFilters(TradeLoader.TradeFilterList);
        }

        // Trades are built against the user's currency taken from the session's user object.
        TradesList TradeList = new TradesList(TradeLoader, TradeLoader.Session.UserObject.CurrencyObject);

        // Maps a currency-pair ticker key to the trades whose ticker-currency rate depends on it.
        // Quote messages for that pair then find these trades.
        PropertyDependencyTree<TickerKey, TradeBase> TradeTickers = new PropertyDependencyTree<TickerKey, TradeBase>();
        // The same kind of map for trade expenses, keyed by the pair used to convert each expense.
        PropertyDependencyTree<TickerKey, ITradeExpense> TradeCommissionTickers = new PropertyDependencyTree<TickerKey, ITradeExpense>();

        foreach (TradeBase Trade in TradeList.BusinessModels)
        {
            // Only trades needing a conversion are indexed. If the converter has no rate for the
            // pair, the trade is left out and its rate is not refreshed by quote messages.
            if (Trade.TickerCurrencyConversionRate.IsConversionNeeded)
            {
                Currency SourceCurrency = Trade.TickerCurrencyConversionRate.SourceCurrency;
                Currency TargetCurrency = Trade.TickerCurrencyConversionRate.TargetCurrency;

                if (TradeLoader.CurrencyConverter.TryGetExchangeRate(SourceCurrency, TargetCurrency, out CurrencyConversionMap CurrencyConverter))
                {
                    // The key is the currency pair's ticker, not the trade's own ticker.
                    TradeTickers.Add(CurrencyConverter.CurrencyPairTicker.TickerKey, Trade);
                }
            }

            // Covers both the buy-side expenses and the computed sell-side expenses of each trade.
            foreach (ITradeExpense TradeExpense in Trade.BuyTradeExpenses.BusinessModels.Concat<ITradeExpense>(Trade.ComputedSellTradeExpenses.BusinessModels))
            {
                // Records whether the expense was already indexed under its account-currency pair,
                // so the trade-currency branch below does not add it a second time.
                bool ConversionIsNeeded = false;

                if (TradeExpense.ToAccountCurrencyCurrencyConversionRate.IsConversionNeeded &&
                    TradeExpense.ToAccountCurrencyCurrencyConversionRate.IsConversionNeeded)
                {
                    // Base and quote currency of the account-currency rate give the pair to look
                    // up.
                    Currency SourceCurrency = TradeExpense.ToAccountCurrencyCurrencyConversionRate.BaseCurrency;
                    Currency TargetCurrency = TradeExpense.ToAccountCurrencyCurrencyConversionRate.QuoteCurrency;

                    if (TradeLoader.CurrencyConverter.TryGetExchangeRate(SourceCurrency, TargetCurrency, out CurrencyConversionMap CurrencyConverter))
                    {
                        TradeCommissionTickers.Add(CurrencyConverter.CurrencyPairTicker.TickerKey, TradeExpense);
                        ConversionIsNeeded = true;
                    }
                }

                // Tried only when the account-currency pair did not index the expense. Unlike that
                // branch, it also requires CanUpdateConversionRate.
                if (ConversionIsNeeded == false &&
                    TradeExpense.ToTradeCurrencyCurrencyConversionRate.IsConversionNeeded &&
                    TradeExpense.ToTradeCurrencyCurrencyConversionRate.CanUpdateConversionRate)
                {
                    Currency TradeCurrency = TradeExpense.ToTradeCurrencyCurrencyConversionRate.BaseCurrency;
                    Currency AccountCurrency = TradeExpense.ToTradeCurrencyCurrencyConversionRate.QuoteCurrency;

                    if (TradeLoader.CurrencyConverter.TryGetExchangeRate(TradeCurrency, AccountCurrency, out CurrencyConversionMap CurrencyConverter))
                    {
                        // Example: if the converter has no account-currency pair but has the
                        // trade-to-account pair, the flag stays false and the expense is indexed
                        // here under that second pair's key.
                        TradeCommissionTickers.Add(CurrencyConverter.CurrencyPairTicker.TickerKey, TradeExpense);
                    }
                }
            }
        }

        // Combines the cache's ticker trades with both maps. PriceQuoteUpdateEventSink reads these
        // through the lookup's getters.
        TickerTradeLookup Lookup = new TickerTradeLookup(TradeLoader.BusinessModelCache.GetTickerTradeBases(), TradeTickers, TradeCommissionTickers);

        // Binds the trade list to the host's dispatcher before the list is returned.
        TradeList.BindDispatcher(GetHost().GetDispatcher());
        // The pair carries the rows for the grid and the lookup that OnLoadingCompleted stores.
        return (Optional<ListValuePair<TradeBase, TickerTradeLookup>>)new ListValuePair<TradeBase, TickerTradeLookup>(TradeList.BusinessModels, Lookup);
    }

    /// <summary>
    /// Runs the base completion first, then stores the index only if the load produced a result.
    /// </summary>
    protected override void OnLoadingCompleted(Optional<ListValuePair<TradeBase, TickerTradeLookup>> DataLayerResult)
    {
        base.OnLoadingCompleted(DataLayerResult);

        // With no result, TradeLookup stays null from OnLoadingStarted, so quote messages are
        // ignored until a later load succeeds.
        if (DataLayerResult.HasValue() == false)
            return;

        TradeLookup = DataLayerResult.Value.GetValue();
    }

    /// <summary>
    /// Callback the loader uses to apply the quote type from the settings copy taken for this load.
    /// </summary>
    private void ApplyTradeOptions(DefaultTradeOptions Options)
    {
        Options.SetTickerQuotesType(SettingsSnapshot.GetTickerQuotesType());
    }

    private void PriceQuoteUpdateEventSink(MessageEventArgs MessageEventArgs)
    {
        // TradeLookup is null between OnLoadingStarted and OnLoadingCompleted, so quote messages
        // that arrive while trades are loading are dropped here. The next load picks up current
        // quotes anyway.
        TickerTradeLookup tradeLookup = TradeLookup;

        if (tradeLookup != null)
        {
            // The ticker key is rebuilt from the message payload and used for all three lookups
            // below.
            TickerKey key = TickerKey.FromMessageData(MessageEventArgs.Data);

            // Reprices only that ticker's trades, using the live quote type setting rather than
            // the load-time copy.
            TickerQuoteUpdater.UpdateListQuotesForKey(GetUserSession().GetNotifier(), tradeLookup.GetTradesByTicker(), SettingsModel.TickerQuotesType, key);

            // One timestamp is shared by every trade updated for this message.
            DateTime TimeStamp = DateTime.Now;

            // Trades indexed under this key have their ticker-currency rate refreshed as of now.
            if (tradeLookup.GetOpenTradesByTicker().TryGetValue(key, out IReadOnlyCollection<TradeBase> trades))
            {
                foreach (TradeBase trade in trades)
                {
                    trade.TickerCurrencyConversionRate.UpdateConversionRate(TimeStamp);
                }
            }

            // Expenses are refreshed at their own transaction time rather than now. Both of their
            // rates are tried, each only when CanUpdateConversionRate allows it.
            if (tradeLookup.GetExpensesByTicker().TryGetValue(key, out IReadOnlyCollection<ITradeExpense> commissions))
            {
                foreach (ITradeExpense tradeExpense in commissions)
                {
                    if (tradeExpense.ToTradeCurrencyCurrencyConversionRate.CanUpdateConversionRate)
                    {
                        tradeExpense.ToTradeCurrencyCurrencyConversionRate.UpdateConversionRate(tradeExpense.TransactionDateTime);
                    }

                    if (tradeExpense.ToAccountCurrencyCurrencyConversionRate.CanUpdateConversionRate)
                    {
                        tradeExpense.ToAccountCurrencyCurrencyConversionRate.UpdateConversionRate(tradeExpense.TransactionDateTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These three toolbar items are the filter controls that ShowAll bypasses in CreateLoadTask.
    /// They are disabled so they cannot look effective.
    /// </summary>
    private void UpdateShowAllButtons()
    {
        CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !SettingsModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !SettingsModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572281)].IsEnabled = !SettingsModel.ShowAll;
    }

    /// <summary>
    /// BeginDataUpdate and EndDataUpdate bracket the repricing so the grid refreshes once for all
    /// rows. They stay paired even when there is no index yet.
    /// </summary>
    private void TargetQuoteTypeChanged()
    {
        GetGrid().Grid.BeginDataUpdate();

        var tradeLookup = TradeLookup;
        if (tradeLookup != null)
        {
            // Reprices every indexed ticker with the newly chosen quote type.
            TickerQuoteUpdater.UpdateAllListQuotes(GetUserSession().GetNotifier(), tradeLookup.GetTradesByTicker(), SettingsModel.TickerQuotesType);
        }

        GetGrid().Grid.EndDataUpdate();
    }

    /// <summary>
    /// Each key is shared by a toolbar item and a row menu button, so both toggle together. An
    /// action added to SetupBarItems and SetupRowCellMenu needs matching lines in both branches
    /// here.
    /// </summary>
    private void UpdateSelectedTradeButtons()
    {
        if (GetGrid().SelectedItem != null)
        {
            CreateJob().BarItems[ResourceStrings.Lookup(-467574804)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574804)].IsEnabled = true;
            // Recalculate is enabled only for a selected trade whose HasBeenAdjusted is true. All
            // the other row actions only need a selection.
            CreateJob().BarItems[ResourceStrings.Lookup(-467574976)].IsEnabled = GetGrid().SelectedItem.HasBeenAdjusted;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574976)].IsEnabled = GetGrid().SelectedItem.HasBeenAdjusted;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577042)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577042)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467575653)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575653)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577618)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577618)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467576300)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576300)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467576719)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576719)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577614)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577614)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577788)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577788)].IsEnabled = true;
            // These three keys are the formula submenu buttons, which exist only in the row menu
            // and not on the toolbar.
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575330)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575392)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575436)].IsEnabled = true;
        }
        else
        {
            // With no selection, every row action is disabled, recalculate included.
            CreateJob().BarItems[ResourceStrings.Lookup(-467574804)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574804)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467574976)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574976)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577042)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577042)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467575653)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575653)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577618)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577618)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467576300)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576300)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467576719)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576719)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577614)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577614)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467577788)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467577788)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575330)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575392)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467575436)].IsEnabled = false;
        }
    }
    #endregion
    #region Trade Actions

    /// <summary>
    /// Because of the short-circuit, the yes/no question appears only when a row is selected, and
    /// only the Yes answer continues.
    /// </summary>
    private void HandleRemoveTradeActionInterface(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) &&
            DXMessageBox.Show(GetHost().GetOwnerWindow(), ResourceStrings.Lookup(-467578801),
                ResourceStrings.Lookup(-467578859), MessageBoxButton.YesNo, MessageBoxImage.Question) ==
            MessageBoxResult.Yes)
        {
            TradeBase Trade = GetGrid().SelectedItem;

            // Opens the open-trade entry in its deleting mode for the selected trade's id. No
            // owner window is passed here.
            TradeWindowHelper.EditOpenPortfolioEntryWithDeleting(GetUserSession(), Trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
        }
    }

    /// <summary>
    /// Recalculates the selected open trade by id straight away, without a dialog.
    /// </summary>
    private void HandleRecalculateTradeActionInterface(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            OpenTradeQueries.RecalculateOpenTrade(GetGrid().SelectedItem.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
        }
    }

    /// <summary>
    /// Closes the selected trade through CloseOpenTrade, using its open trade id.
    /// </summary>
    private void HandleCloseTradeActionInterface(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            TradeBase Trade = GetGrid().SelectedItem;

            CloseOpenTrade(Trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
        }
    }

    /// <summary>
    /// Loads the open trade in a new unit of work and shows the close dialog that matches its
    /// concrete type. A missing record throws BusinessException, and a type none of the checks
    /// accept throws a general Exception naming the type.
    /// </summary>
    private void CloseOpenTrade(TypeSafeObjectID<OpenTradeBaseObject> OpenTradeId)
    {
        // A fresh data holder for this user. The dialogs below receive its closed-trades group.
        UserDataHolder UserData = new UserDataHolder(GetUserSession().GetUserId(), false, false);
        OpenTradeBaseObject OpenTrade;

        if (UserDataHolder.TryGetObjectInUnitOfWork(UserData.GetSession().CreateUnitOfWork(), OpenTradeId, out OpenTrade) == false)
        {
            throw new BusinessException(ResourceStrings.Lookup(-467429963));
        }

        // The checks run in order and the first match returns, so a type that matches several
        // checks gets the earlier dialog.
        if (OpenTrade is OpenShareTradeObject)
        {
            DialogLauncher.ShowDialogSafely(
                () => new CloseShareTradeWindow(GetUserSession(), UserData.GetGroups().GetClosedTrades(), (OpenShareTradeObject)OpenTrade),
                GetHost().GetOwnerWindow());
            return;
        }

        if (OpenTrade is OpenShareMarginTradeObject)
        {
            DialogLauncher.ShowDialogSafely(
                () => new CloseShareMarginTradeWindow(GetUserSession(), UserData.GetGroups().GetClosedTrades(), (OpenShareMarginTradeObject)OpenTrade),
                GetHost().GetOwnerWindow());
            return;
        }

        if (OpenTrade is OpenFuturesTradeObject)
        {
            DialogLauncher.ShowDialogSafely(
                () => new NewCloseFuturesTradeWindow(GetUserSession(), UserData.GetGroups().GetClosedTrades(), (OpenFuturesTradeObject)OpenTrade),
                GetHost().GetOwnerWindow());
            return;
        }

        if (OpenTrade is OpenForexTradeObject)
        {
            DialogLauncher.ShowDialogSafely(
                () => new NewCloseForexTradeWindow(GetUserSession(), UserData.GetGroups().GetClosedTrades(), (OpenForexTradeObject)OpenTrade),
                GetHost().GetOwnerWindow());
            return;
        }

        // Reached only when no type check matched. The message includes the runtime type of the
        // record.
        throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426781), OpenTrade.GetType()));
    }

    private void HandleAddDividendActionInterface(object sender, ItemClickEventArgs e)
    {
        WithSelectedStockTicker(ShowDividendWindow);
    }

    /// <summary>
    /// Runs the given action only when a row is selected and its Ticker is a StockTicker. For other
    /// tickers it returns without any message.
    /// </summary>
    private void WithSelectedStockTicker(Action<UserDataHolder, StockTickerObject> TickerAction)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) &&
            GetGrid().SelectedItem.Ticker is StockTicker)
        {
            StockTicker StockTicker = (StockTicker)GetGrid().SelectedItem.Ticker;
            UserDataHolder UserData = new UserDataHolder(GetUserSession().GetUserId(), false, false);

            // The action runs only when the stock ticker record is found for this user. Otherwise
            // an error box is shown and nothing else happens.
            if (UserData.TryGetObject(StockTicker.StockTickerObject.TypeSafeStockTickerObjectID, out StockTickerObject StockTickerObject))
            {
                TickerAction(UserData, StockTickerObject);
                return;
            }

            DXMessageBox.Show(GetHost().GetOwnerWindow(), ResourceStrings.Lookup(-467575295),
                ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Prefills the market and the stock ticker in the Australian dividend dialog. It passes the
    /// income collection from UserData.GetSplits().
    /// </summary>
    private void ShowAustralianDividendWindow(UserDataHolder UserData, StockTickerObject StockTicker)
    {
        DialogLauncher.ShowDialogSafely(() =>
        {
            NewAustralianDividendWindow Window = new NewAustralianDividendWindow(GetUserSession(), UserData.GetSplits().Incomes());
            Window.ViewModel().IncomeWindowPageOneModel.SelectedMarketObject = StockTicker.MarketObject;
            Window.ViewModel().AustralianDividendObject.StockTickerObject = StockTicker;
            return Window;
        }, GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Same prefill as above, for the dividend dialog, with the income collection from
    /// UserData.GetOptions().
    /// </summary>
    private void ShowDividendWindow(UserDataHolder UserData, StockTickerObject StockTicker)
    {
        DialogLauncher.ShowDialogSafely(() =>
        {
            NewDividendWindow Window = new NewDividendWindow(GetUserSession(), UserData.GetOptions().Incomes());
            Window.GetViewModel().IncomeWindowPageOneModel.SelectedMarketObject = StockTicker.MarketObject;
            Window.GetViewModel().DividendObject.StockTickerObject = StockTicker;
            return Window;
        }, GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Same prefill for the trust distribution dialog, with the income collection from
    /// UserData.GetCashFlows().
    /// </summary>
    private void ShowTrustDistributionWindow(UserDataHolder UserData, StockTickerObject StockTicker)
    {
        DialogLauncher.ShowDialogSafely(() =>
        {
            TrustDistributionWindow Window = new TrustDistributionWindow(GetUserSession(), UserData.GetCashFlows().Incomes());
            Window.GetViewModel().IncomeWindowPageOneModel.SelectedMarketObject = StockTicker.MarketObject;
            Window.GetViewModel().TrustDistributionObject.StockTickerObject = StockTicker;
            return Window;
        }, GetHost().GetOwnerWindow());
    }

    /// <summary>
    /// Reads SelectedItem directly. Its toolbar item and menu button are enabled only while a row
    /// is selected, as set in UpdateSelectedTradeButtons.
    /// </summary>
    private void HandleShowTradeDetailsActionInterface(object sender, ItemClickEventArgs e)
    {
        TradeWindowHelper.EditOpenPortfolioEntryForHistoric(GetHost().GetOwnerWindow(), GetUserSession(),
            GetGrid().SelectedItem.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
    }

    /// <summary>
    /// Position formula: the trade is written by TradeRowExporter with false as its second
    /// argument, and the position-level catalog entries are used.
    /// </summary>
    private void HandlePositionFormulaActionInterface(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            Dictionary<string, object> Parameters = new Dictionary<string, object>();
            TradeRowExporter.WriteTrade(GetGrid().SelectedItem, false,
                SequenceExtensions.ToSingleEnumerable<Dictionary<string, object>>(Parameters));

            DomainEntryBase Entry;
            // Same four-way mapping as the other formula actions; for example, Forex maps to
            // GetPositionCommissionEntry.
            switch (GetGrid().SelectedItem.InstrumentType)
            {
                case InstrumentType.Forex:
                    Entry = DomainCatalog.Current().GetPositionCommissionEntry();
                    break;
                case InstrumentType.Futures:
                    Entry = DomainCatalog.Current().GetPositionQuantityEntry();
                    break;
                case InstrumentType.Share:
                    Entry = DomainCatalog.Current().GetPositionEntry();
                    break;
                case InstrumentType.ShareMargin:
                    Entry = DomainCatalog.Current().GetPositionPriceEntry();
                    break;
                default:
                    throw new InvalidEnumException(GetGrid().SelectedItem.InstrumentType,
                        ResourceStrings.Lookup(-467578628));
            }

            ActionLauncher.Launch(GetUserSession(), Entry, Parameters, GetHost().GetOwnerWindow());
        }
    }

    /// <summary>
    /// The filter window edits TradeListFilter directly. The change takes effect at the next load,
    /// when OnLoadingStarted takes a fresh snapshot.
    /// </summary>
    private void HandleSelectFilterActionInterface(object sender, ItemClickEventArgs e)
    {
        DialogLauncher.ShowDialogSafely(
            () => new SelectTradeFilterWindow(GetUserSession().GetUserId(), TradeListFilter),
            GetHost().GetOwnerWindow());
    }
    #endregion
    #region Grid Layout

    /// <summary>
    /// Passed as the initializer of every row menu button, so they start disabled until a selection
    /// enables them.
    /// </summary>
    private static void DisableItem(BarButtonItem Item)
    {
        Item.IsEnabled = false;
    }

    /// <summary>
    /// The row actions that UpdateSelectedTradeButtons toggles on the bar, the date range and trade
    /// filter items that UpdateShowAllButtons follows, the quote type the rows are priced by and
    /// the reload button.
    /// </summary>
    private void SetupBarItems()
    {
        // The panel bar is added before the row action items placed on it.
        AddPanelBar();
        // The first argument of each item is the key that UpdateSelectedTradeButtons later uses to
        // find it. These keys match the row menu buttons in SetupRowCellMenu.
        AddRowActionBarItem(ResourceStrings.Lookup(-467574804), ResourceStrings.Lookup(-467574795), ResourceStrings.Lookup(-467569130), RemoveTradeActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467574976), ResourceStrings.Lookup(-467574932), ResourceStrings.Lookup(-467575029), RecalculateTradeActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467577042), ResourceStrings.Lookup(-467577650), ResourceStrings.Lookup(-467575581), TradeActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467575653), ResourceStrings.Lookup(-467575646), ResourceStrings.Lookup(-467576180), EditTradeActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467577618), ResourceStrings.Lookup(-467428033), ResourceStrings.Lookup(-467575705), CloseTradeActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467576300), ResourceStrings.Lookup(-467479536), ResourceStrings.Lookup(-467576265), AddAustralianDividendActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467576719), ResourceStrings.Lookup(-467479502), ResourceStrings.Lookup(-467576265), AddDividendActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467577614), ResourceStrings.Lookup(-467479082), ResourceStrings.Lookup(-467577700), AddTrustDistributionActionInterface);
        AddRowActionBarItem(ResourceStrings.Lookup(-467577788), ResourceStrings.Lookup(-467577755), ResourceStrings.Lookup(-467577829), ShowTradeDetailsActionInterface);
        // The date range items edit SettingsModel.DateTimeRange. The change takes effect only
        // through the copy taken at the next load.
        AddDateRangeBarItems(SettingsModel.DateTimeRange);
        AddTradeFilterBarItem(SelectFilterActionInterface);

        // A separate bar holds the quote type combo box that follows.
        CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);
        // The combo box is bound to SettingsModel.TickerQuotesType. A change fires
        // TargetQuoteTypeChanged through the link made in LinkPropertyChanges.
        CreateJob().AddComboBoxEdit(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569549), ResourceStrings.Lookup(-467569640),
            ResourceStrings.Lookup(-467569458), typeof(TickerQuotesType), SettingsModel, model => model.TickerQuotesType, null);

        // Registered last. It reuses the reload listener that message-triggered reloads also go
        // through.
        AddRefreshBarItem(ReloadTradesActionInterface);
    }

    /// <summary>
    /// Uses the same keys and listeners as the toolbar, plus a submenu with the three formula
    /// actions.
    /// </summary>
    private void SetupRowCellMenu()
    {
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574804), ResourceStrings.Lookup(-467574795),
            ResourceStrings.Lookup(-467569130), RemoveTradeActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574976), ResourceStrings.Lookup(-467574932),
            ResourceStrings.Lookup(-467575029), RecalculateTradeActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467577042), ResourceStrings.Lookup(-467577650),
            ResourceStrings.Lookup(-467575581), TradeActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467575653), ResourceStrings.Lookup(-467575646),
            ResourceStrings.Lookup(-467576180), EditTradeActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467577618), ResourceStrings.Lookup(-467428033),
            ResourceStrings.Lookup(-467575705), CloseTradeActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576300), ResourceStrings.Lookup(-467479536),
            ResourceStrings.Lookup(-467576265), AddAustralianDividendActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576719), ResourceStrings.Lookup(-467479502),
            ResourceStrings.Lookup(-467576265), AddDividendActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467577614), ResourceStrings.Lookup(-467479082),
            ResourceStrings.Lookup(-467577700), AddTrustDistributionActionInterface, DisableItem);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467577788), ResourceStrings.Lookup(-467577755),
            ResourceStrings.Lookup(-467577829), ShowTradeDetailsActionInterface, DisableItem);

        // The submenu key is passed as the parent of the three formula buttons below.
        GetGrid().AddSubMenu(ResourceStrings.Lookup(-467575783), ResourceStrings.Lookup(-467575772),
            ResourceStrings.Lookup(-467573778));

        GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783), ResourceStrings.Lookup(-467575330),
            ResourceStrings.Lookup(-467575415), ResourceStrings.Lookup(-467573778), InstrumentFormulaActionInterface, DisableItem);

        GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783), ResourceStrings.Lookup(-467575392),
            ResourceStrings.Lookup(-467575470), ResourceStrings.Lookup(-467573778), PositionFormulaActionInterface, DisableItem);

        GetGrid().AddSubMenuButton(ResourceStrings.Lookup(-467575783), ResourceStrings.Lookup(-467575436),
            ResourceStrings.Lookup(-467575509), ResourceStrings.Lookup(-467573778), TradeFormulaActionInterface, DisableItem);
    }

    /// <summary>
    /// Columns appear in the order they are added. The ticker column is pinned, and every column
    /// from the market column onward starts hidden.
    /// </summary>
    private void SetupGridFieldLayout()
    {
        GridBuilder<TradeBase> Grid = GetGrid();

        // Pinned so the ticker stays in view while the other columns scroll.
        Grid.AddTickerColumn(Trade => Trade.Ticker, ResourceStrings.Lookup(-467433451),
            Column => Column.SetFixed(true));

        Grid.AddConverterColumn(Trade => Trade.BuyDateTime, ResourceStrings.Lookup(-467578152), null);

        Grid.AddEnumColumn(Trade => Trade.InstrumentType, ResourceStrings.Lookup(-467532443), null);

        // The quantity format string is read from user settings once, when the column is built.
        Grid.AddTypeColumn(Trade => Trade.Quantity, ResourceStrings.Lookup(-467415430),
            AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(0), null);

        Grid.AddMoneyColumn(Trade => Trade.BuyPrice, ResourceStrings.Lookup(-467578142), false, null);

        Grid.AddMoneyColumn(Trade => Trade.CostBasisPrice, ResourceStrings.Lookup(-467578126), false, null);

        Grid.AddMoneyColumn(Trade => Trade.BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency,
            ResourceStrings.Lookup(-467578235), false, null);

        Grid.AddMoneyColumn(Trade => Trade.InitialMarginWithCosts, ResourceStrings.Lookup(-467578200), false, null);

        // The sell-side and profit columns get a red highlight colour. The buy-side money columns
        // get none.
        Grid.AddMoneyColumn(Trade => Trade.SelectedSellPrice, ResourceStrings.Lookup(-467577403), true,
            Column => Column.SetHighlightColor(Colors.Red));

        Grid.AddMoneyColumn(Trade => Trade.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency,
            ResourceStrings.Lookup(-467578277), true,
            Column => Column.SetHighlightColor(Colors.Red));

        Grid.AddMoneyColumn(Trade => Trade.ProfitLoss, ResourceStrings.Lookup(-467578257), true,
            Column => Column.SetHighlightColor(Colors.Red));

        Grid.AddObjectColumn(Trade => Trade.PercentProfitLoss, ResourceStrings.Lookup(-467578243), true,
            Column => Column.SetHighlightColor(Colors.Red));

        Grid.AddMoneyColumn(Trade => Trade.TotalExpenses, ResourceStrings.Lookup(-467578367), true,
            Column => Column.SetHighlightColor(Colors.Red));

        // Starts hidden; the hidden columns reuse the same column types as the visible ones.
        Grid.AddMarketColumn(Trade => Trade.Ticker.Market, ResourceStrings.Lookup(-467429710),
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.InitialMargin, ResourceStrings.Lookup(-467578307), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.BuyNetAmount, ResourceStrings.Lookup(-467577914), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.ProfitLossWithIncome, ResourceStrings.Lookup(-467577877), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddMoneyColumn(Trade => Trade.ProfitLossAtStopLoss, ResourceStrings.Lookup(-467577367), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddMoneyColumn(Trade => Trade.ProfitLossAtTarget, ResourceStrings.Lookup(-467577464), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddObjectColumn(Trade => Trade.PercentProfitLossWithIncome, ResourceStrings.Lookup(-467577865), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddMoneyColumn(Trade => Trade.SellNetAmount, ResourceStrings.Lookup(-467577967), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddMoneyColumn(Trade => Trade.InitialMarketExposure, ResourceStrings.Lookup(-467577925), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.FinalMarketExposure, ResourceStrings.Lookup(-467578043), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddMoneyColumn(Trade => Trade.OriginalRisk, ResourceStrings.Lookup(-467578015), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.ValueAtRisk, ResourceStrings.Lookup(-467577452), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        // Uses the statistic format from user settings, read once when the column is built.
        Grid.AddTypeColumn(Trade => Trade.RiskToRewardRatio, ResourceStrings.Lookup(-467577995),
            AppSettingsStore.Instance.UserGeneralSettings.GetStatisticValueDisplayFormatString(0),
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        // DaysHeld is added as a link column with a red highlight.
        Grid.AddLinkColumn(Trade => Trade.DaysHeld, ResourceStrings.Lookup(-467578096), true,
            Column =>
            {
                Column.SetVisible(false);
                Column.SetHighlightColor(Colors.Red);
            });

        Grid.AddEnumColumn(Trade => Trade.InitialStopLossType, ResourceStrings.Lookup(-467577416),
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.InitialStopLossPrice, ResourceStrings.Lookup(-467577531), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.CurrentStopLossPrice, ResourceStrings.Lookup(-467577497), false,
            Column => Column.SetVisible(false));

        Grid.AddEnumColumn(Trade => Trade.TargetType, ResourceStrings.Lookup(-467577599),
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.TargetPrice, ResourceStrings.Lookup(-467521110), false,
            Column => Column.SetVisible(false));

        Grid.AddMoneyColumn(Trade => Trade.TotalNetIncomeAmount, ResourceStrings.Lookup(-467578080), false,
            Column => Column.SetVisible(false));
    }
    #endregion

    /// <summary>
    /// The button of the closed trades grid's edit-trade command (same glyph): opens the editor of
    /// the selected trade, the close trade when it is sold, otherwise the open trade.
    /// </summary>
    private void OnTradeActionClick(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            TradeBase Trade = GetGrid().SelectedItem;
            // A sold trade opens the close-trade editor by its close id and returns. Otherwise the
            // open-trade editor opens by its open id.
            if (Trade.IsSold)
            {
                TradeWindowHelper.EditClosePortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(),
                    Trade.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID);
                return;
            }

            TradeWindowHelper.EditOpenPortfolioEntry(GetHost().GetOwnerWindow(), GetUserSession(),
                Trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
        }
    }
}

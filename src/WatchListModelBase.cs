/*
 * Shows one watch list's tickers in a grid, each paired with its latest quote of the quote type
 * the user picks in a toolbar combo box. The constructor creates the event listeners, builds the
 * toolbar, attaches the grid and subscribes to session messages, in that order. Each load
 * snapshots the working view model, reads the watch list from the business model cache, fetches a
 * quote per ticker and keeps a key-to-pair dictionary. That dictionary lets a single-ticker
 * message swap one pair's quote in place, while whole-list messages and the toolbar button trigger
 * a full Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.WatchList;
using DevExpress.Xpf.Bars;
using PortfolioManager.Core.Quote;
using Views;
using PortfolioManager.DataFeed.Core.Engine.Module;
using MessageType = PortfolioManager.Core.MessageType;

public abstract class WatchListModelBase<T> : 
    GridViewPanelBase<TickerQuote<T>, IReadOnlyDictionary<TickerKey, TickerQuote<T>>> where T : TickerBase
{
    private readonly TypeSafeObjectID<WatchListObject> _watchListId;        
    private readonly WatchListGridViewPanelModel _workingViewModel;                
    /// <summary>
    /// Copy taken when a load starts, so the load and later single-ticker reloads use the quote
    /// type chosen at that moment even if the combo box changes afterwards.
    /// </summary>
    private WatchListQuoteSettings _lastWorkingViewModel;                
    /// <summary>
    /// Holds the pairs from the last completed load. It is null from the start of a load until it
    /// completes, and stays null when the load fails.
    /// </summary>
    private IReadOnlyDictionary<TickerKey, TickerQuote<T>> _dataToLoad;        
    /// <summary>
    /// Kept in fields so the panel holds a reference to each listener it passes to the toolbar and
    /// the message manager.
    /// </summary>
    private WeakEventListener<MessageEventArgs> _PropertyChangedWeakEventListener;
    private WeakEventListener<ItemClickEventArgs> _ItemClickWeakEventListener;

    protected WatchListModelBase(DocumentPanelManager panelManager, UserSession session, string providerName, TypeSafeObjectID<WatchListObject> watchListId) : 
        base(panelManager, session, providerName)
    {
        _watchListId = watchListId;
        _workingViewModel = new WatchListGridViewPanelModel();            

        // Must run before the toolbar and message setup, which pass these listeners and would
        // otherwise get null.
        _SubscribeToEvents();            
        _InitializePropertyMap();
        
        CreateJob().ViewContent = GetGrid().Grid;                        
        _AttachMessages();
    }

    private void _SubscribeToEvents()
    {
        _PropertyChangedWeakEventListener = new WeakEventListener<MessageEventArgs>(
            delegate (object sender, MessageEventArgs e)
            {
                // One listener serves all three subscribed message types, so it branches on the
                // message.
                if (e.Message == Views.MessageType.ReloadTickers)
                {
                    Refresh();
                }
                else if (e.Message == Views.MessageType.ReloadWatchListSymbols)
                {
                    _ReloadWatchListSymbols(e);
                }
                else if (e.Message == Views.MessageType.ReloadTicker)
                {
                    _ReloadTicker(e);
                }
            }
        );

        _ItemClickWeakEventListener = new WeakEventListener<ItemClickEventArgs>(
            delegate (object sender, ItemClickEventArgs e)
            {
                Refresh();
            });                        
    }

    private void _AttachMessages()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTickers, GetSession(), _PropertyChangedWeakEventListener, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTicker, GetSession(), _PropertyChangedWeakEventListener, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadWatchListSymbols, GetSession(), _PropertyChangedWeakEventListener, true);
    }

    private void _InitializePropertyMap()
    {
        CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);
        CreateJob().AddBar(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571580), 0);
        // The combo box and button reuse the keys passed to the two bars above. The combo box
        // edits _workingViewModel's TickerQuotesType, and the button's listener calls Refresh.
        CreateJob().AddComboBoxEdit<WatchListGridViewPanelModel>(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569549), ResourceStrings.Lookup(-467569640), ResourceStrings.Lookup(-467569458),
            typeof(TickerQuotesType), _workingViewModel, model => model.TickerQuotesType, null);
        CreateJob().AddButton(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571668), ResourceStrings.Lookup(-467571580), ResourceStrings.Lookup(-467571580),
            ResourceStrings.Lookup(-467572202), _ItemClickWeakEventListener, null);
    }

    /// <summary>
    /// The grid the column sets of the derived watch lists add their columns to, in grid order.
    /// </summary>
    protected GridBuilder<TickerQuote<T>> GetGridBuilder()
    {
        return GetGrid();
    }

    protected GridBuilder<TickerQuote<T>> CreateGridBuilder()
    {
        // Returns the same grid as GetGridBuilder; no new builder is made.
        return GetGrid();
    }

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        _dataToLoad = null;
        // Clearing _dataToLoad stops _ReloadTicker from patching pairs while a new load is
        // running.
        _lastWorkingViewModel = _workingViewModel.MakeWorkingCopy();            
    }

    protected override Optional<ListValuePair<TickerQuote<T>, IReadOnlyDictionary<TickerKey, TickerQuote<T>>>> CreateLoadTask()
    {
        BusinessModelStateImpl request = new BusinessModelStateImpl(GetUserSession(), _ApplyTradeOptions);
        // When the watch list is not in the cache, an empty result is returned, so
        // OnLoadingCompleted leaves _dataToLoad null.
        if(!request.BusinessModelCache.TryGetWatchList(request, _watchListId, out WatchListViewModel results))
        {
            LogMessage(MessageType.Error, ResourceStrings.Lookup(-467581267));
            return OptionFactory.GetSharedInstance();
        }

        // In smart feed mode (the engine picks which tickers it follows), realtime and tick quotes are only warned about, not
        // blocked.
        if (AppSettingsStore.Instance.UserDataFeedSettings.DataFeedEngineModeType == DataFeedEngineModeType.Smart)
        {
            if(_lastWorkingViewModel.GetTickerQuotesType() == TickerQuotesType.Realtime || _lastWorkingViewModel.GetTickerQuotesType() == TickerQuotesType.Tick)
            {
                LogMessage(MessageType.Warning, ResourceStrings.Lookup(-467581351));
            }
        }

        Dictionary<TickerKey, TickerQuote<T>> dict = new Dictionary<TickerKey, TickerQuote<T>>();            
        ResultList<TickerQuote<T>> tickers = new ResultList<TickerQuote<T>>();
        // OfType keeps only tickers of type T and drops the others without a message.
        IEnumerable<T> tickersInDb = results.Tickers.BusinessModels.OfType<T>();
        foreach (T ticker1 in tickersInDb)
        {
            // A ticker with no quote of the chosen type is logged as a warning and left out of
            // both the list and the dictionary.
            if (QuoteSeriesLoader.TryGetQuote(GetUserSession().GetNotifier(), ticker1.TickerKey, _lastWorkingViewModel.GetTickerQuotesType(), out IReadOnlyQuote quote))
            {
                TickerQuote<T> pair = new TickerQuote<T>(ticker1, quote);
                tickers.Add(pair);
                // The list and the dictionary share the same pair objects, so a quote later set
                // through the dictionary shows up in the grid's list.
                dict.Add(ticker1.TickerKey, pair);
            }
            else
            {
                string errorMessage = string.Format(ResourceStrings.Lookup(-467581013), 
                    EnumDisplayCache.GetDisplay(_lastWorkingViewModel.GetTickerQuotesType()).Display, ticker1.Symbol);
                LogMessage(MessageType.Warning, errorMessage);
            }
        }

        return new ListValuePair<TickerQuote<T>, IReadOnlyDictionary<TickerKey, TickerQuote<T>>>(tickers, dict);
    }

    protected override void OnLoadingCompleted(Optional<ListValuePair<TickerQuote<T>, IReadOnlyDictionary<TickerKey, TickerQuote<T>>>> result)
    {
        base.OnLoadingCompleted(result);

        if(!result.HasValue())
        {
            return;
        }

        _dataToLoad = result.Value.GetValue();
    }

    private void _ReloadWatchListSymbols(MessageEventArgs message)
    {            
        // Symbol changes to any other watch list are ignored.
        if(TypeSafeObjectID<WatchListObject>.FromStrings(message.Data) == _watchListId)
        {                
            Refresh();
        }
    }

    private void _ReloadTicker(MessageEventArgs message)
    {
        TickerKey tickerKey = TickerKey.FromMessageData(message.Data);

        // Messages that arrive before a load completes, or for tickers not in the last load,
        // change nothing.
        if(_dataToLoad != null)
        {                
            if(_dataToLoad.TryGetValue(tickerKey, out TickerQuote<T> pair) &&
                QuoteSeriesLoader.TryGetQuote(GetUserSession().GetNotifier(), tickerKey, _lastWorkingViewModel.GetTickerQuotesType(), out IReadOnlyQuote quote))
            {
                // Only the quote is replaced in place; no Refresh is needed.
                pair.Quote = quote;
            }                
        }
    }        

    private void _ApplyTradeOptions(DefaultTradeOptions options)
    {
        // Passed to BusinessModelStateImpl in CreateLoadTask, so the request uses the snapshot's
        // quote type.
        options.SetTickerQuotesType(_lastWorkingViewModel.GetTickerQuotesType());
    }
}

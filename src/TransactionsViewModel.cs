/*
 * Collects a user's trades, goals and pending incomes into one list and adds an item view for each
 * entry. The constructor creates two weak listeners, adds a bar and a refresh button bound to one
 * of them, then subscribes the other to four reload message types, so both a button click and any
 * of those messages end in Refresh. Loading and completion are driven by the base class through
 * the two overrides.
 */
using DevExpress.Xpf.Bars;
using System.Collections.Generic;
using Views;

public sealed class TransactionsViewModel : ViewModelBase {
    #region Instance Fields
    private WeakEventListener<MessageEventArgs> mReloadListener;
    private WeakEventListener<ItemClickEventArgs> mRefreshClickListener;
    #endregion

    #region Constructors
    public TransactionsViewModel(DocumentPanelManager documentPanelManager, UserSession userSession)
        : base(documentPanelManager, userSession) {
        // Listeners are created first because CreateMenu and SubscribeMessages pass
        // mRefreshClickListener and mReloadListener; reversing the order would register null
        // listeners.
        InitializeListeners();
        CreateMenu();
        SubscribeMessages();
    }
    #endregion

    #region Overrides
    protected override Optional<IEnumerable<object>> CreateLoadTask() {
        // A fresh holder is built on every load, keyed by the main context's user id.
        var userData = new UserDataHolder(GetMainContext().GetUserId(), false, false);
        // Entries from all six sources are appended in this order, and OnLoadingCompleted adds
        // views in that same order.
        var result = new ResultList<object>();
        result.AddRange(userData.GetEvents().GetBuyTrades());
        result.AddRange(userData.GetGroups().GetPendingTradeCollection());
        result.AddRange(userData.GetGoals().GetItems());
        result.AddRange(userData.GetSplits().GetPendingIncomes());
        result.AddRange(userData.GetOptions().GetPendingIncomes());
        result.AddRange(userData.GetCashFlows().GetPendingIncomes());
        return result;
    }

    protected override void OnLoadingCompleted(Optional<IEnumerable<object>> result) {
        // The base call runs first even when there is no value; an empty Optional then adds no
        // views.
        base.OnLoadingCompleted(result);
        if (!result.HasValue()) {
            return;
        }

        foreach (var item in result.Value) {
            AddItemView(item);
        }
    }
    #endregion

    #region Instance Methods
    private void InitializeListeners() {
        mReloadListener = new WeakEventListener<MessageEventArgs>((sender, e) => Refresh());
        mRefreshClickListener = new WeakEventListener<ItemClickEventArgs>(OnRefreshItemClick);
    }

    private void CreateMenu() {
        CreateJob().AddBar(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571580), 0);
        // The button call repeats both strings that were passed to AddBar.
        CreateJob().AddButton(ResourceStrings.Lookup(-467571465),
                              ResourceStrings.Lookup(-467571668),
                              ResourceStrings.Lookup(-467550981),
                              ResourceStrings.Lookup(-467571580),
                              ResourceStrings.Lookup(-467572202),
                              mRefreshClickListener,
                              null);
    }

    private void SubscribeMessages() {
        // All four message types share one listener, so each of them triggers the same full
        // Refresh.
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTransactions, GetSession(), mReloadListener, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadDividends, GetSession(), mReloadListener, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), mReloadListener, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), mReloadListener, true);
    }

    private void OnRefreshItemClick(object sender, ItemClickEventArgs e) {
        // A click has the same effect as a reload message.
        Refresh();
    }
    #endregion
}

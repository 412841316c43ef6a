/*
 * Shows trades in a grid whose columns come from a user-defined custom grid object. The
 * constructor wires the message, click and model-change handlers, builds the bar items, sets their
 * enabled state, places the grid, and then subscribes to reload messages. On each load,
 * RefreshWorkingCopy takes snapshots of the panel and trade-filter models. LoadTrades builds a
 * business state from those snapshots and applies the date and trade filters unless ShowAll is
 * set. It then turns each trade into a row of values computed by the grid's ordered columns. A
 * single-ticker reload message recomputes only that ticker's rows, using a column cache filled on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;
using PortfolioManager.UI.Window.SelectTradeFilter;
using Views;
using MessageType = PortfolioManager.Core.MessageType;


public sealed partial class TradeGridTarget : BasicTradeGridViewPanel<TickerKey, TradeBase>
{
	/// <summary>
	/// Live model edited by the bar items; loads read its snapshot in _ModelWorkingCopy instead.
	/// </summary>
	private readonly CustomTradeGridViewPanelModel _Model;
	private CustomTradeGridSnapshot _ModelWorkingCopy;
	private readonly TradesFilterModel _TradeFilterModel;
	/// <summary>
	/// Trade filter snapshot; it is null until RefreshWorkingCopy runs, and LoadTrades applies it
	/// when ShowAll is off.
	/// </summary>
	private TradeFilterSnapshot _TradeFilterData;
	private readonly TypeSafeObjectID<CustomGridObject> _CustomGridObjectID;
	private WeakEventListener<MessageEventArgs> _MessageReceived;
	private WeakEventListener<ItemClickEventArgs> _FilterTradeBarItemClickHandler;
	private WeakEventListener<ItemClickEventArgs> _CustomGridBarItemClickHandler;
	/// <summary>
	/// Columns ordered by Order, used for single-ticker reloads; filled on the first such reload
	/// and kept afterwards.
	/// </summary>
	private IReadOnlyList<CustomGridColumn> _CustomGridColumnsCache;


	public TradeGridTarget(DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID<CustomGridObject> customGridObjectID)
		: base(panelManager, session, customGridObjectID, x => x.Ticker.TickerKey)
	{
		_CustomGridObjectID = customGridObjectID;
		_Model = new CustomTradeGridViewPanelModel();
		// Initial snapshot, so ReloadBusinessObjects can read the quotes type even before any
		// RefreshWorkingCopy.
		_ModelWorkingCopy = _Model.MakeWorkingCopy();
		_TradeFilterModel = new TradesFilterModel();

		// The handlers must exist before SetupBarItems passes them to bar items and before
		// RegisterForMessages subscribes _MessageReceived.
		SetupMessageHandler();
		SetupBarItems();
		SetupModelChangeHandler();

		// Needs the bar items added just above, because it looks them up by name.
		UpdateShowAllMode();
		CreateJob().ViewContent = GetGrid().Grid;

		RegisterForMessages();
	}


	private void RegisterForMessages()
	{
		var manager = MessageManager.GetInstance();
		const bool registerStrongly = true;

		// Each reload message type is subscribed for this session with the same listener.
		manager.Subscribe(Views.MessageType.ReloadOpenTrades, GetSession(), _MessageReceived, registerStrongly);
		manager.Subscribe(Views.MessageType.ReloadClosedTrades, GetSession(), _MessageReceived, registerStrongly);
		manager.Subscribe(Views.MessageType.ReloadTradeExpenses, GetSession(), _MessageReceived, registerStrongly);
		manager.Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _MessageReceived, registerStrongly);
		manager.Subscribe(Views.MessageType.ReloadTickers, GetSession(), _MessageReceived, registerStrongly);
		manager.Subscribe(Views.MessageType.ReloadTicker, GetSession(), _MessageReceived, registerStrongly);
	}


	private void SetupMessageHandler()
	{
		_MessageReceived = new WeakEventListener<MessageEventArgs>((sender, m) =>
		{
			// Bulk reloads of trades or tickers refresh the whole grid, while a single-ticker
			// reload updates only the matching rows.
			if (m.Message == Views.MessageType.ReloadOpenTrades ||
			    m.Message == Views.MessageType.ReloadClosedTrades ||
			    m.Message == Views.MessageType.ReloadTickers)
			{
				Refresh();
			}
			else if (m.Message == Views.MessageType.ReloadTicker)
			{
				ReloadBusinessObjects(m);
			}
		});
		_FilterTradeBarItemClickHandler = new WeakEventListener<ItemClickEventArgs>(OpenTradeFilterWindow);
		_CustomGridBarItemClickHandler = new WeakEventListener<ItemClickEventArgs>((sender, e) => Refresh());
	}


	/// <summary>
	/// The items UpdateShowAllMode looks up by name (the date range and the trade filter window),
	/// the quote type the rows are priced by and the reload button.
	/// </summary>
	private void SetupBarItems()
	{
		AddPanelBar();
		AddDateRangeBarItems(_Model.DateTimeRange, "OpenFiltersWindowBarButtonItemName", "LoadFiltersWindowBarButtonItemName");
		AddTradeFilterBarItem(_FilterTradeBarItemClickHandler, "SelectTradeFilterWindowBarButtonItemName");

		CreateJob().AddBar(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569458), 0);
		CreateJob().AddComboBoxEdit(ResourceStrings.Lookup(-467568859), ResourceStrings.Lookup(-467569549), ResourceStrings.Lookup(-467569640),
			ResourceStrings.Lookup(-467569458), typeof(TickerQuotesType), _Model, model => model.TickerQuotesType, null);

		AddRefreshBarItem(_CustomGridBarItemClickHandler);
	}


	private void SetupModelChangeHandler()
	{
		// @formatter:off
		GetPropertyChangedLinks()
			.SubscribeLazy(_Model, x => x.ShowAll,
			               UpdateShowAllMode);
		// @formatter:on
	}


	protected override void RefreshWorkingCopy()
	{
		base.RefreshWorkingCopy();

		_ModelWorkingCopy = _Model.MakeWorkingCopy();
		_TradeFilterData = _TradeFilterModel.MakeWorkingCopy();
	}


	protected override Optional<ListValuePair<CustomGridRow<TradeBase>, DividendViewModel>> LoadTrades()
	{
		// The snapshot's quote type sets how trades in this state are priced.
		var state = new BusinessModelStateImpl(GetUserSession(), cs =>
		{
			cs.SetTickerQuotesType(_ModelWorkingCopy.GetTickerQuotesType());
		});

		// ShowAll skips both the date filter and the trade filters.
		if (!_ModelWorkingCopy.GetShowAll())
		{

			if (_ModelWorkingCopy.GetDateTimeRange().IsValid(false))
			{
				state.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(_ModelWorkingCopy.GetDateTimeRange()));
			}
			else
			{
				// An invalid range is only logged and left out; the trade filters below still
				// apply.
				LogMessage(MessageType.Error, "not valid filter");
			}

			_TradeFilterData.ApplyFilters(state.TradeFilterList);
		}


		// Without the custom grid object there are no columns, so the load returns the empty
		// option.
		if (!state.Session.TryGetObject(_CustomGridObjectID, out CustomGridObject gridObject))
		{
			LogMessage(MessageType.Error, "Не найден прользовательский фильтр");
			return OptionFactory.GetSharedInstance();
		}

		// Rows are paired with an empty dividend model.
		return new ListValuePair<CustomGridRow<TradeBase>, DividendViewModel>(GenerateBusinessObjects(state, gridObject), DividendViewModel.CreateEmpty());
	}


	private static IReadOnlyList<CustomGridRow<TradeBase>> GenerateBusinessObjects(BusinessModelStateImpl state, CustomGridObject gridObject)
	{
		var openTrades = new TradesList(state, state.Session.UserObject.CurrencyObject);
		var bindingItems = new ResultList<CustomGridRow<TradeBase>>();

		var polls = new CustomGridBinding(state, gridObject);
		// Columns are sorted by Order, so value index i in every row matches the i-th column.
		var cache = polls.BusinessModels.OrderBy(x => x.Order).ToBufferedList();

		// One row per trade, each holding one value per column.
		for (int i = 0; i < openTrades.Count; ++i)
		{
			var trade = openTrades.BusinessModels[i];

			var values = GenerateBusinessValues(cache, trade);
			var bindignItem = new CustomGridRow<TradeBase>(trade, values);

			bindingItems.Add(bindignItem);
		}

		return bindingItems;
	}


	private static Result<object>[] GenerateBusinessValues(
		IReadOnlyList<CustomGridColumn> columns,
		TradeBase trade)
	{
		var values = new Result<object>[columns.Count];

		for (var i = 0; i < columns.Count; i++)
		{
			var column = columns[i];
			// The trade's fields are written into the column's parameters between
			// BeginParameterUpdate and EndParameterUpdate; CalculatedOutput is read only after the
			// update ends.
			column.BeginParameterUpdate();
			var parameters = column.Parameters.ToSingleEnumerable();

			TradeRowWriter.AppendTradeFieldsByType(trade, parameters);
			column.EndParameterUpdate();

			values[i] = column.CalculatedOutput;
		}

		return values;
	}


	private void ReloadBusinessObjects(MessageEventArgs a)
	{
		// Rows are grouped by the key chosen in the base constructor call, the trade's
		// Ticker.TickerKey.
		var tickerKey = TickerKey.FromMessageData(a.Data);
		if (GetRecordsByKey().TryGetValue(tickerKey, out var businessObjects))
		{
			// The cache is built once from a fresh user data holder; if the grid object is
			// missing, nothing is updated and the cache stays null, so the next message tries
			// again.
			if (_CustomGridColumnsCache == null)
			{
				var holder = new UserDataHolder(GetUserSession().GetUserId(), false, false);
				if (holder.TryGetObject(_CustomGridObjectID, out CustomGridObject customGridObject))
				{
					var businessModels = new CustomGridBinding(new BusinessModelStateImpl(GetUserSession(), holder.GetSession()), customGridObject);

					_CustomGridColumnsCache = businessModels.BusinessModels.OrderBy(x => x.Order).ToBufferedList();
				}
				else
				{
					return;
				}
			}

			foreach (var business in businessObjects)
			{
				// Only rows whose ticker quote update succeeds get their values recomputed.
				if (TickerQuoteUpdater.TryUpdateTickerQuote(GetUserSession().GetNotifier(), business.Source, _ModelWorkingCopy.GetTickerQuotesType()))
				{
					var values = GenerateBusinessValues(_CustomGridColumnsCache, business.Source);
					UpdateBusinessObject(business, values);
				}
			}
		}
	}


	private void UpdateShowAllMode()
	{
		// With ShowAll on, the filter items are disabled, because LoadTrades ignores those
		// filters.
		CreateJob().BarItems["OpenFiltersWindowBarButtonItemName"].IsEnabled       = !_Model.ShowAll;
		CreateJob().BarItems["LoadFiltersWindowBarButtonItemName"].IsEnabled       = !_Model.ShowAll;
		CreateJob().BarItems["SelectTradeFilterWindowBarButtonItemName"].IsEnabled = !_Model.ShowAll;
	}


	private void OpenTradeFilterWindow(object sender, ItemClickEventArgs e)
	{
		// The window edits _TradeFilterModel directly; its changes reach the grid at the next
		// RefreshWorkingCopy.
		DialogLauncher.ShowDialogSafely(() =>
		{
			var userObjectID = GetUserSession().GetUserId();
			var data = _TradeFilterModel;
			return new SelectTradeFilterWindow(userObjectID, data);
		}, GetHost().GetOwnerWindow());
	}
}

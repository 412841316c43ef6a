/*
 * Shows Australian dividends in a grid panel whose rows can be edited, deleted or opened in
 * related windows. The constructor creates the listeners and builds the columns, row-cell menu and
 * panel bar, then links property changes and subscribes to income reload messages. Each load
 * starts from OnLoadingStarted, which takes a working copy of the filter model; CreateLoadTask
 * then builds a dividend list from that copy's Show All flag and date range. Changes to Show All
 * and to the grid selection enable or disable bar items and row-cell buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend;
using Views;
using MessageType = PortfolioManager.Core.MessageType;
#pragma warning disable 1591

public sealed partial class AustralianDividendsGridView : GridViewPanelBase<AustralianDividend, DividendViewModel>
{
	#region Attribute
	/// <summary>
	/// Holds the Show All flag and the date range that the bar edits; the constructor creates it
	/// once and every load reads from it.
	/// </summary>
	private readonly AustralianDividendsGridViewPanelModel _modelContent;
	/// <summary>
	/// Set in OnLoadingStarted from _modelContent; CreateLoadTask reads only this copy, so it
	/// depends on OnLoadingStarted having run first.
	/// </summary>
	private AustralianDividendsFilterState _workingContent;
	/// <summary>
	/// Calls Refresh when a ReloadIncomes message arrives for this session; InitListenerActions
	/// subscribes it.
	/// </summary>
	private WeakEventListener<MessageEventArgs> _refreshMessageListener;
	private WeakEventListener<ItemClickEventArgs> _showReportListener;
	/// <summary>
	/// Each row-action listener is kept in a field so the bar item and the row-cell button for that
	/// action share the same instance.
	/// </summary>
	private WeakEventListener<ItemClickEventArgs> _editDividendListener;
	private WeakEventListener<ItemClickEventArgs> _deleteDividendListener;
	private WeakEventListener<ItemClickEventArgs> _showIncomeTransactionListener;
	private WeakEventListener<ItemClickEventArgs> _showCashTransactionListener;
	private WeakEventListener<ItemClickEventArgs> _showDividendDetailsListener;
	private WeakEventListener<ItemClickEventArgs> _launchActionListener;
	private WeakEventListener<ItemClickEventArgs> _refreshListener;
	#endregion // Attribute

	/// <summary>
	/// The call order matters: the listeners must exist before the bar and row-cell buttons receive
	/// them, and the bar items must exist before ShowAllPropertyChangedAction looks them up by key.
	/// </summary>
	public AustralianDividendsGridView(DocumentPanelManager panelManager, UserSession session) :
		base(panelManager, session, ResourceStrings.Lookup(-467573701))
	{

		_modelContent  = new AustralianDividendsGridViewPanelModel();
		InitListenerActionFuncs();
		InitColumns();
		InitRowCellMenuButtons();
		InitializeViewPanelBarButtonContent();
		InitPropertyChangeLinks();
		// Called once directly so the date-dependent bar items start in the right state; the
		// subscription above only reacts to later changes.
		ShowAllPropertyChangedAction();
		CreateJob().ViewContent = GetGrid().Grid;
		// Subscribing last means a reload message can only trigger Refresh once the grid, bar and
		// job content are all set up.
		InitListenerActions();
	}

	#region Initializations
	private void InitListenerActionFuncs()
	{
		// The message is ignored; any ReloadIncomes notification triggers a full reload.
		_refreshMessageListener = new WeakEventListener<MessageEventArgs>(
			(sender, e) =>
			{
				Refresh();
			});

		_showReportListener = new WeakEventListener<ItemClickEventArgs>(ShowReportBarButton_ItemClick);
		_editDividendListener = new WeakEventListener<ItemClickEventArgs>(EditDividendBarButton_ItemClick);
		_deleteDividendListener = new WeakEventListener<ItemClickEventArgs>(DeleteDividendBarButton_ItemClick);
		_showIncomeTransactionListener = new WeakEventListener<ItemClickEventArgs>(ShowIncomeTransactionBarButton_ItemClick);
		_showCashTransactionListener = new WeakEventListener<ItemClickEventArgs>(ShowCashTransactionBarButton_ItemClick);
		_showDividendDetailsListener = new WeakEventListener<ItemClickEventArgs>(ShowDividendDetailsBarButton_ItemClick);
		_launchActionListener = new WeakEventListener<ItemClickEventArgs>(LaunchActionBarButton_ItemClick);
		_refreshListener = new WeakEventListener<ItemClickEventArgs>(
			(sender, e) =>
			{
				Refresh();
			});
	}

	private void InitPropertyChangeLinks()
	{
		// Changes to ShowAll re-run the enabling of the date-range bar items, and changes to the
		// grid selection re-run the enabling of the row actions.
		GetPropertyChangedLinks().SubscribeLazy(_modelContent, _ => _.ShowAll, ShowAllPropertyChangedAction);
		GetPropertyChangedLinks().SubscribeLazy(GetGrid(), _ => _.SelectedItem, SelectedItemPropertyChangedAction);
	}

	private void InitListenerActions()
	{
		MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _refreshMessageListener, true);
	}

	/// <summary>
	/// The row actions that SelectedItemPropertyChangedAction toggles on the bar, the date range
	/// items and the refresh button.
	/// </summary>
	private void InitializeViewPanelBarButtonContent()
	{
		AddPanelBar();
		AddRowActionBarItem(ResourceStrings.Lookup(-467573289), ResourceStrings.Lookup(-467478784), ResourceStrings.Lookup(-467573257), _editDividendListener);
		AddRowActionBarItem(ResourceStrings.Lookup(-467573341), ResourceStrings.Lookup(-467573439), ResourceStrings.Lookup(-467573402), _deleteDividendListener);
		AddRowActionBarItem(ResourceStrings.Lookup(-467573488), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465), _showIncomeTransactionListener);
		AddRowActionBarItem(ResourceStrings.Lookup(-467576100), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180), _showCashTransactionListener);
		AddRowActionBarItem(ResourceStrings.Lookup(-467576160), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225), _showDividendDetailsListener);
		AddDateRangeBarItems(_modelContent.DateTimeRange);
		AddRefreshBarItem(_refreshListener);
	}

	/// <summary>
	/// Every row-cell button starts disabled; SelectedItemPropertyChangedAction enables them once a
	/// row is selected. The last button, for launching an action, appears only in the row-cell menu
	/// and has no bar item.
	/// </summary>
	private void InitRowCellMenuButtons()
	{
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467573289), ResourceStrings.Lookup(-467478784), ResourceStrings.Lookup(-467573257),
			_editDividendListener, button => button.IsEnabled = false);
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467573341), ResourceStrings.Lookup(-467573439), ResourceStrings.Lookup(-467573402),
			_deleteDividendListener, button => button.IsEnabled = false);
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467573488), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465),
			_showIncomeTransactionListener, button => button.IsEnabled = false);
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576100), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180),
			_showCashTransactionListener, button => button.IsEnabled = false);
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576160), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225),
			_showDividendDetailsListener, button => button.IsEnabled = false);
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238), ResourceStrings.Lookup(-467573812), ResourceStrings.Lookup(-467573778),
			_launchActionListener, button => button.IsEnabled = false);
	}

	/// <summary>
	/// Only the market and ticker columns are made groupable.
	/// </summary>
	private void InitColumns()
	{
		GetGrid().AddMarketColumn(_ => _.Market, ResourceStrings.Lookup(-467429710), options => options.SetGroupable(true));
		GetGrid().AddTickerColumn(_ => _.StockTicker, ResourceStrings.Lookup(-467433451), options => options.SetGroupable(true));
		GetGrid().AddTypeColumn(_ => _.ExIncomeDate, ResourceStrings.Lookup(-467575838), ResourceStrings.Lookup(-467574621), null);
		GetGrid().AddTypeColumn(_ => _.IncomePaymentDate, ResourceStrings.Lookup(-467575812), ResourceStrings.Lookup(-467574621), null);
		GetGrid().AddConverterColumn(_ => _.IsPayedOut, ResourceStrings.Lookup(-467575933), null);
		GetGrid().AddConverterColumn(_ => _.IsReinvested, ResourceStrings.Lookup(-467575914), null);
		// The display format for quantity comes from the user's general settings rather than a
		// fixed pattern.
		GetGrid().AddTypeColumn(_ => _.Quantity, ResourceStrings.Lookup(-467415430),
			AppSettingsStore.Instance.UserGeneralSettings.GetIncomeQuantityValueDisplayFormatString(0), null);
		GetGrid().AddMoneyColumn(_ => _.RatePerUnit, ResourceStrings.Lookup(-467575878), false, null);
		GetGrid().AddObjectColumn(_ => _.CompanyTaxPercentRate, ResourceStrings.Lookup(-467575986), false, null);
		GetGrid().AddObjectColumn(_ => _.PercentFranked, ResourceStrings.Lookup(-467575959), false, null);
		GetGrid().AddMoneyColumn(_ => _.LicCapitalGain, ResourceStrings.Lookup(-467575949), false, null);
		GetGrid().AddMoneyColumn(_ => _.FrankingCreditAmount, ResourceStrings.Lookup(-467576038), false, null);
		GetGrid().AddMoneyColumn(_ => _.UnfrankedAmount, ResourceStrings.Lookup(-467576025), false, null);
		GetGrid().AddMoneyColumn(_ => _.FrankedAmount, ResourceStrings.Lookup(-467576626), false, null);
		GetGrid().AddMoneyColumn(_ => _.NetIncomeAmount, ResourceStrings.Lookup(-467576621), false, null);
		GetGrid().AddObjectColumn(_ => _.AverageYieldOnCost, ResourceStrings.Lookup(-467576608), false, null);
	}
	#endregion Initializations

	protected override void OnLoadingStarted()
	{
		base.OnLoadingStarted();
		// Runs before the load task is built, so CreateLoadTask works from the filter state at the
		// moment loading begins.
		_workingContent = _modelContent.MakeWorkingCopy();
	}

	/// <summary>
	/// With Show All set, no range is added to the model state. Otherwise a valid range extends the
	/// data range; an invalid range only logs an error, and the load still goes ahead without that
	/// range.
	/// </summary>
	protected override Optional<ListValuePair<AustralianDividend, DividendViewModel>> CreateLoadTask()
	{
		var modelState = new BusinessModelStateImpl(GetUserSession());
		if (!_workingContent.GetShowAll())
		{
			if (_workingContent.GetDateTimeRange().IsValid(false))
			{
				modelState.DataRange.ExtendRange(true, _workingContent.GetDateTimeRange());
			}
			else
			{
				LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
			}
		}
		// The list is built from the model state, so any range added above limits which dividends
		// it holds; it also receives the user's currency object.
		var list = new AustralianDividendsList(modelState, modelState.Session.UserObject.CurrencyObject);
		// The list is bound to the host's dispatcher before its business models are handed to the
		// grid.
		list.BindDispatcher(GetHost().GetDispatcher());
		// The grid gets the business models together with a converter that turns each one into a
		// DividendViewModel row.
		return new ListValuePair<AustralianDividend, DividendViewModel>(list.BusinessModels, DividendViewModel.CreateConverter());
	}

	/// <summary>
	/// While Show All is set, the two bar items that depend on a date range are disabled, because
	/// CreateLoadTask ignores the range in that case.
	/// </summary>
	private void ShowAllPropertyChangedAction()
	{
		// Both items are looked up by resource key, so they must already be on the bar; their keys
		// differ from the row-action keys.
		var bar = CreateJob().BarItems[ResourceStrings.Lookup(-467572055)];
		bar.IsEnabled = !_modelContent.ShowAll;
		CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_modelContent.ShowAll;
	}

	/// <summary>
	/// The five row actions on the bar and all six row-cell buttons follow one rule: enabled only
	/// while a row is selected. The launch-action entry has only a row-cell button, so it has no
	/// bar line.
	/// </summary>
	private void SelectedItemPropertyChangedAction()
	{
		if (GetGrid().SelectedItem != null)
		{
			CreateJob().BarItems[ResourceStrings.Lookup(-467573289)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573289)].IsEnabled = true;
			CreateJob().BarItems[ResourceStrings.Lookup(-467573341)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573341)].IsEnabled = true;
			CreateJob().BarItems[ResourceStrings.Lookup(-467573488)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573488)].IsEnabled = true;
			CreateJob().BarItems[ResourceStrings.Lookup(-467576100)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576100)].IsEnabled = true;
			CreateJob().BarItems[ResourceStrings.Lookup(-467576160)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576160)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = true;
		}
		else
		{
			CreateJob().BarItems[ResourceStrings.Lookup(-467573289)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573289)].IsEnabled = false;
			CreateJob().BarItems[ResourceStrings.Lookup(-467573341)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573341)].IsEnabled = false;
			CreateJob().BarItems[ResourceStrings.Lookup(-467573488)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573488)].IsEnabled = false;
			CreateJob().BarItems[ResourceStrings.Lookup(-467576100)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576100)].IsEnabled = false;
			CreateJob().BarItems[ResourceStrings.Lookup(-467576160)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576160)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = false;
		}
	}

	#region EventHandlers
	private void ShowReportBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		// A new UserDataHolder is created for the current user on each click; the window receives
		// that holder's income split collection.
		var dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);
		DialogLauncher.ShowDialogSafely(
			() => new NewAustralianDividendWindow(GetUserSession(), dataHolder.GetSplits().Incomes()),
			GetHost().GetOwnerWindow());
	}

	private void EditDividendBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		// Nothing happens after the validation dialog if no row is selected.
		if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
		{
			var dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);
			AustralianDividendObject obj;
			// The dividend is looked up again by the selected row's ID in a new data holder; if no
			// object is found, no window opens.
			if (dataHolder.TryGetObject(GetGrid().SelectedItem.AustralianDividendObject.TypeSafeAustralianDividendObjectID, out obj))
			{
				dataHolder.GetSplits().Incomes().Add(obj);
				// The dividend is added to the holder's income splits first, then its income entry
				// is fetched by key and passed to the edit window.
				var dividendObjects = dataHolder.GetSplits().GetIncomeByKey(obj);
				DialogLauncher.ShowDialogSafely(() => new DividendObjectWindow(GetUserSession(), dividendObjects), GetHost().GetOwnerWindow());
			}
		}
	}

	private void DeleteDividendBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		// A selected row and the user's confirmation are both required, checked in that order, so
		// the confirmation prompt appears only when a row is selected.
		if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem)
			&& ValidationDialogs.ConfirmAction(GetHost().GetOwnerWindow()))
		{
			var dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);
			AustralianDividendObject obj;
			if (dataHolder.TryGetObject(GetGrid().SelectedItem.AustralianDividendObject.TypeSafeAustralianDividendObjectID, out obj))
			{
				dataHolder.GetSplits().Incomes().Add(obj);
				dataHolder.GetSplits().Incomes().Remove(obj);
				// Refreshes the data holder's session after the removal; if the lookup fails, no
				// change is made and no refresh happens.
				dataHolder.GetSession().Refresh();
			}
		}
	}

	/// <summary>
	/// Passes the selected row to DividendActions without checking it here, as does the cash
	/// transaction handler below.
	/// </summary>
	private void ShowIncomeTransactionBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		DividendActions.ShowIncomeTransaction(GetHost(), GetUserSession(), GetGrid().SelectedItem);
	}

	private void ShowCashTransactionBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		DividendActions.ShowCashTransaction(GetHost(), GetUserSession(), GetGrid().SelectedItem);
	}

	private void ShowDividendDetailsBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
		{
			// The ID is read before the dialog opens, so the window factory uses the row that was
			// selected at click time.
			var objectId = GetGrid().SelectedItem.AustralianDividendObject.TypeSafeAustralianDividendObjectID;
			DialogLauncher.ShowDialogSafely(() => new AustralianDividendDistributionsWindow(GetUserSession(), objectId), GetHost().GetOwnerWindow());
		}
	}

	private void LaunchActionBarButton_ItemClick(object sender, ItemClickEventArgs e)
	{
		if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
		{
			// PopulateDictionaries takes a sequence of dictionaries, so this single dictionary is
			// wrapped in a one-item sequence; after it is filled, it becomes the action's input.
			Dictionary<string, object> dic = new Dictionary<string, object>();
			AustralianDividendMapping.PopulateDictionaries(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(dic));
			// The action is launched with the Australian dividend entry from the current domain
			// catalog and the filled dictionary, and the host's window as owner.
			ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetAustralianDividendEntry(), dic, GetHost().GetOwnerWindow());
		}
	}
	#endregion Eventhandlers
}
#pragma warning restore 1591

/*
 * Shows a user's trust distributions in a grid panel, with row and toolbar actions to view, edit,
 * clone, delete, locate and copy the selected record. The constructor builds the listeners first,
 * then the columns, row buttons and bar items that take those listeners, and only then wires the
 * property links and the ReloadIncomes subscription. Loading uses a snapshot of the menu options
 * taken in OnLoadingStarted, so CreateLoadTask filters by the options as they were when the load
 * began. Selection changes switch the row-dependent buttons on and off, and the ShowAll option
 * switches the date range bar items.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class TrustDistributionsPanel:
  GridViewPanelBase<TrustDistribution, DividendViewModel>
{
  /// <summary>
  /// Live options edited through the bar; the load reads its working copy instead.
  /// </summary>
  private readonly PortfolioManager.UI.ViewPanel.Grid.Basic.TrustDistribution.TrustDistributionsGridViewPanelModel _gridViewMenuOptions = new PortfolioManager.UI.ViewPanel.Grid.Basic.TrustDistribution.TrustDistributionsGridViewPanelModel();
  /// <summary>
  /// Set by OnLoadingStarted and read by CreateLoadTask, so a load always runs with the options it
  /// started with.
  /// </summary>
  private TrustDistributionSettingsSnapshot _gridViewMenuWorkingCopy;

  /// <summary>
  /// The listeners are held in fields so they live as long as the panel does; a weak listener with
  /// no other reference could be collected and stop firing.
  /// </summary>
  private WeakEventListener<MessageEventArgs> _messageReceivedEventHandler;
  private WeakEventListener<ItemClickEventArgs> _showReportItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _showDetailItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _deleteSelectedRecordMenuButtonItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _viewInPortfolioGridMenuItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _copyAssetNameToClipBoardMenuItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _editItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _cloneMenuItemClickEventHandler;
  private WeakEventListener<ItemClickEventArgs> _refreshItemClickEventHandler;

  /// <summary>
  /// The order matters: the listener fields must exist before the buttons and bar items take them,
  /// or those items would be handed null.
  /// </summary>
  public TrustDistributionsPanel(DocumentPanelManager panelManager, UserSession session):
    base(panelManager, session, ResourceStrings.Lookup(-467582337))
  {
    InitializeEventHandlers();
    RegisterColumns();
    AddRowCellMenuButtons();
    RegisterBarItems();
    // Runs after RegisterBarItems, because the linked handlers index bar items by key and those
    // items must already exist.
    ConnectPropertyChangedLinks();
    // Applies the starting ShowAll value once, so the date range items are correct before any
    // change is raised.
    DoGridViewMenuOptionsSettingsChangedEvent();

    CreateJob().ViewContent = GetGrid().Grid;

    // Subscribing last means a ReloadIncomes message can't call Refresh on a panel that is only
    // half built.
    ConnectEventHandlers();
  }

  private void InitializeEventHandlers()
  {
    // Any ReloadIncomes message reloads the grid, including ones raised by this
    // panel's own delete or edit.
    _messageReceivedEventHandler = new WeakEventListener<MessageEventArgs>((sender, e) =>
    {
      Refresh();
    });

    _showReportItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnShowReportItemClick);

    _showDetailItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnShowDetailItemClick);

    _deleteSelectedRecordMenuButtonItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnDeleteItemClick);

    _viewInPortfolioGridMenuItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnViewInPortfolioGridMenuItemClick);

    _copyAssetNameToClipBoardMenuItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnCopyAssetNameToClipBoardMenuItemClick);

    _editItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>(OnEditItemClick);

    _cloneMenuItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>((sender, e) =>
    {
      // Shows a validation message and stops when no row is selected.
      if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
      {
        // The exporter fills this dictionary from the selected distribution, and LaunchClone gets
        // those values to seed the new entry.
        Dictionary<string, object> values = new Dictionary<string, object>();
        // The single dictionary is wrapped as a one-element sequence to fit the exporter's
        // signature, so exactly one row is exported.
        TrustDistributionExporter.ExportTrustDistributions(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(values));
        ActionLauncher.LaunchClone(GetUserSession(), DomainCatalog.Current().GetTrustDistributionEntry(), values, GetHost().GetOwnerWindow());
      }
    });

    _refreshItemClickEventHandler = new WeakEventListener<ItemClickEventArgs>((sender, e) =>
    {
      Refresh();
    });
  }

  private void ConnectPropertyChangedLinks()
  {
    // Each change to ShowAll re-runs the bar item toggling, keeping the date range items in step
    // with the option.
    GetPropertyChangedLinks().SubscribeLazy(_gridViewMenuOptions, options => options.ShowAll, DoGridViewMenuOptionsSettingsChangedEvent);

    // Each selection change re-enables or disables the row actions.
    GetPropertyChangedLinks().SubscribeLazy(GetGrid(), grid => grid.SelectedItem, UpdateSelectionDependentItems);
  }

  private void ConnectEventHandlers()
  {
    // Listens for ReloadIncomes messages on this panel's session only.
    MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, GetSession(), _messageReceivedEventHandler, true);
  }

  /// <summary>
  /// The row actions that UpdateSelectionDependentItems toggles on the bar, the date range items
  /// and the refresh button.
  /// </summary>
  private void RegisterBarItems()
  {
    AddPanelBar();
    AddRowActionBarItem(ResourceStrings.Lookup(-467582422), ResourceStrings.Lookup(-467479355), ResourceStrings.Lookup(-467582411), _showDetailItemClickEventHandler);
    AddRowActionBarItem(ResourceStrings.Lookup(-467581966), ResourceStrings.Lookup(-467582061), ResourceStrings.Lookup(-467582029), _deleteSelectedRecordMenuButtonItemClickEventHandler);
    AddRowActionBarItem(ResourceStrings.Lookup(-467573488), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465), _viewInPortfolioGridMenuItemClickEventHandler);
    AddRowActionBarItem(ResourceStrings.Lookup(-467576100), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180), _copyAssetNameToClipBoardMenuItemClickEventHandler);
    AddRowActionBarItem(ResourceStrings.Lookup(-467576160), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225), _editItemClickEventHandler);
    AddDateRangeBarItems(_gridViewMenuOptions.DateTimeRange);
    AddRefreshBarItem(_refreshItemClickEventHandler);
  }

  private void AddRowCellMenuButtons()
  {
    // The first lookup is the key that UpdateSelectionDependentItems uses to find this button
    // later, so the two must stay the same. Every button starts disabled until a row is selected.
    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467582422), ResourceStrings.Lookup(-467479355), ResourceStrings.Lookup(-467582411), _showDetailItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467581966), ResourceStrings.Lookup(-467582061), ResourceStrings.Lookup(-467582029), _deleteSelectedRecordMenuButtonItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467573488), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465), _viewInPortfolioGridMenuItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576100), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180), _copyAssetNameToClipBoardMenuItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });

    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467576160), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225), _editItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });

    // Clone is the only action given a row button without a matching bar item.
    GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238), ResourceStrings.Lookup(-467573812), ResourceStrings.Lookup(-467573778), _cloneMenuItemClickEventHandler, item =>
    {
      item.IsEnabled = false;
    });
  }

  private void UpdateSelectionDependentItems()
  {
    // With no row selected, for example after a reload clears the selection, every action below is
    // disabled.
    bool isEnabled = GetGrid().SelectedItem != null;

    CreateJob().BarItems[ResourceStrings.Lookup(-467582422)].IsEnabled = isEnabled;
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467582422)].IsEnabled = isEnabled;
    CreateJob().BarItems[ResourceStrings.Lookup(-467581966)].IsEnabled = isEnabled;
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467581966)].IsEnabled = isEnabled;
    CreateJob().BarItems[ResourceStrings.Lookup(-467573488)].IsEnabled = isEnabled;
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467573488)].IsEnabled = isEnabled;
    CreateJob().BarItems[ResourceStrings.Lookup(-467576100)].IsEnabled = isEnabled;
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576100)].IsEnabled = isEnabled;
    CreateJob().BarItems[ResourceStrings.Lookup(-467576160)].IsEnabled = isEnabled;
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467576160)].IsEnabled = isEnabled;
    // Clone has only a row button, so only that collection is updated for its key.
    GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = isEnabled;
  }

  private void RegisterColumns()
  {
    // Market and ticker are set read-only explicitly; the other columns pass null options.
    GetGrid().AddMarketColumn(p => p.Market, ResourceStrings.Lookup(-467429710), options => options.SetReadOnly(true));

    GetGrid().AddTickerColumn(p => p.StockTicker, ResourceStrings.Lookup(-467433451), options => options.SetReadOnly(true));

    // Both date columns use the same format string lookup, so they always show the same date
    // format.
    GetGrid().AddTypeColumn(p => p.ExIncomeDate, ResourceStrings.Lookup(-467575838), ResourceStrings.Lookup(-467574621), null);

    GetGrid().AddTypeColumn(p => p.IncomePaymentDate, ResourceStrings.Lookup(-467575812), ResourceStrings.Lookup(-467574621), null);

    GetGrid().AddConverterColumn(p => p.IsPayedOut, ResourceStrings.Lookup(-467575933), null);

    GetGrid().AddConverterColumn(p => p.IsReinvested, ResourceStrings.Lookup(-467575914), null);

    // The quantity format comes from the user's general settings each time columns are registered,
    // not from a fixed pattern.
    GetGrid().AddTypeColumn(p => p.Quantity, ResourceStrings.Lookup(-467415430), AppSettingsStore.Instance.UserGeneralSettings.GetIncomeQuantityValueDisplayFormatString(0), null);

    GetGrid().AddMoneyColumn(p => p.RatePerUnit, ResourceStrings.Lookup(-467575878), false, null);

    GetGrid().AddMoneyColumn(p => p.FrankedAmount, ResourceStrings.Lookup(-467576626), false, null);

    GetGrid().AddMoneyColumn(p => p.UnfrankedAmount, ResourceStrings.Lookup(-467576025), false, null);

    GetGrid().AddMoneyColumn(p => p.FrankingCreditAmount, ResourceStrings.Lookup(-467576038), false, null);

    GetGrid().AddMoneyColumn(p => p.ResidentWithholdingTax, ResourceStrings.Lookup(-467582190), false, null);

    GetGrid().AddMoneyColumn(p => p.NonResidentWithholdingTax, ResourceStrings.Lookup(-467582152), false, null);

    GetGrid().AddMoneyColumn(p => p.TaxDeferredIncome, ResourceStrings.Lookup(-467582777), false, null);

    GetGrid().AddMoneyColumn(p => p.AmitCostBaseIncrease, ResourceStrings.Lookup(-467582739), false, null);

    GetGrid().AddMoneyColumn(p => p.AmitCostBaseDecrease, ResourceStrings.Lookup(-467582833), false, null);

    GetGrid().AddMoneyColumn(p => p.ForeignSourceIncome, ResourceStrings.Lookup(-467582807), false, null);

    GetGrid().AddMoneyColumn(p => p.DiscountedCapitalGains, ResourceStrings.Lookup(-467582795), false, null);

    GetGrid().AddMoneyColumn(p => p.NonDiscountedCapitalGains, ResourceStrings.Lookup(-467582892), false, null);

    GetGrid().AddMoneyColumn(p => p.CgtConcession, ResourceStrings.Lookup(-467582965), false, null);

    GetGrid().AddMoneyColumn(p => p.NonAssessable, ResourceStrings.Lookup(-467582948), false, null);

    GetGrid().AddMoneyColumn(p => p.OtherNetFSI, ResourceStrings.Lookup(-467582943), false, null);

    GetGrid().AddMoneyColumn(p => p.NetIncomeAmount, ResourceStrings.Lookup(-467582923), false, null);

    GetGrid().AddMoneyColumn(p => p.TotalIncomeAmount, ResourceStrings.Lookup(-467582499), false, null);

    GetGrid().AddMoneyColumn(p => p.GrossIncomeAmount, ResourceStrings.Lookup(-467582469), false, null);

    GetGrid().AddObjectColumn(p => p.AverageYieldOnCost, ResourceStrings.Lookup(-467576608), false, null);
  }

  protected override void OnLoadingStarted()
  {
    base.OnLoadingStarted();
    // Taken before the load task is built, so a ShowAll or range change made during loading
    // affects only the next load.
    _gridViewMenuWorkingCopy = _gridViewMenuOptions.MakeWorkingCopy();
  }

  protected override Optional<ListValuePair<TrustDistribution, DividendViewModel>> CreateLoadTask()
  {
    // A fresh state per load, so a range added by an earlier load does not carry over.
    BusinessModelStateImpl state = new BusinessModelStateImpl(GetUserSession());
    // With ShowAll on, the range is not applied and the state keeps its default data range.
    if (!_gridViewMenuWorkingCopy.GetShowAll())
    {
      if (_gridViewMenuWorkingCopy.GetDateTimeRange().IsValid(false))
      {
        // Only a range that passes IsValid(false) is added to the state.
        state.DataRange.ExtendRange(true, _gridViewMenuWorkingCopy.GetDateTimeRange());
      }
      else
      {
        // An invalid range is logged, but the load still goes ahead without it, so the grid shows
        // results for the default range instead of nothing.
        LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
      }
    }

    // Amounts in the list are built in the session user's currency.
    TrustDistributionsList matchingTrustDistributions = new TrustDistributionsList(state, state.Session.UserObject.CurrencyObject);
    // Binds the list to the host's dispatcher, so its business models are tied to the panel's UI
    // thread.
    matchingTrustDistributions.BindDispatcher(GetHost().GetDispatcher());

    return new ListValuePair<TrustDistribution, DividendViewModel>(matchingTrustDistributions.BusinessModels, DividendViewModel.GetDefault());
  }

  private void DoGridViewMenuOptionsSettingsChangedEvent()
  {
    // The two date range items are usable only while ShowAll is off, matching CreateLoadTask,
    // which ignores the range when ShowAll is on.
    CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !_gridViewMenuOptions.ShowAll;
    CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_gridViewMenuOptions.ShowAll;
  }

  private void OnShowReportItemClick(object sender, ItemClickEventArgs e)
  {
    // Builds the report from a newly created user data holder over all incomes, so it needs no
    // selected row.
    UserDataHolder userData = new UserDataHolder(GetUserSession().GetUserId(), false, true);
    DialogLauncher.ShowDialogSafely(() => new TrustDistributionWindow(GetUserSession(), userData.GetCashFlows().Incomes()), GetHost().GetOwnerWindow());
  }

  private void OnShowDetailItemClick(object sender, ItemClickEventArgs e)
  {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
    {
      // The selected grid row is only a view model, so the matching object is found by ID in a
      // newly loaded user data holder.
      UserDataHolder userData = new UserDataHolder(GetUserSession().GetUserId(), false, true);
      TrustDistributionObject distributionObject;
      // If no object with that ID is found, the click does nothing and shows no message.
      if (userData.TryGetObject(GetGrid().SelectedItem.TrustDistributionObject.TypeSafeTrustDistributionObjectID, out distributionObject))
      {
        userData.GetCashFlows().Incomes().Add(distributionObject);
        // The dialog gets the income collection keyed by this distribution, not just the single
        // object.
        IReadOnlyModelCollection<TrustDistributionObject, TrustDistributionObject> distributions = userData.GetCashFlows().GetIncomeByKey(distributionObject);
        DialogLauncher.ShowDialogSafely(() => new EditTrustDistributionWindow(GetUserSession(), distributions), GetHost().GetOwnerWindow());
      }
    }
  }

  private void OnDeleteItemClick(object sender, ItemClickEventArgs e)
  {
    // Deletion needs both a selected row and the user's confirmation; cancelling either one leaves
    // the data unchanged.
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) && ValidationDialogs.ConfirmAction(GetHost().GetOwnerWindow()))
    {
      UserDataHolder userData = new UserDataHolder(GetUserSession().GetUserId(), false, true);
      TrustDistributionObject distributionObject;
      // If no object with that ID is found, nothing is removed and the session is not refreshed.
      if (userData.TryGetObject(GetGrid().SelectedItem.TrustDistributionObject.TypeSafeTrustDistributionObjectID, out distributionObject))
      {
        userData.GetCashFlows().Incomes().Add(distributionObject);
        userData.GetCashFlows().Incomes().Remove(distributionObject);
        // The session refresh comes after the removal, so any reload it triggers sees the data
        // without this record.
        userData.GetSession().Refresh();
      }
    }
  }

  private void OnViewInPortfolioGridMenuItemClick(object sender, ItemClickEventArgs e)
  {
    // Works on the selected row as it is, without the null check used by the other actions.
    DividendActions.ViewInPortfolioGrid(GetHost(), GetUserSession(), GetGrid().SelectedItem);
  }

  private void OnCopyAssetNameToClipBoardMenuItemClick(object sender, ItemClickEventArgs e)
  {
    // The owner window is passed so the action can show any message over this panel.
    DividendActions.CopyAssetNameToClipboard(GetHost().GetOwnerWindow(), GetUserSession(), GetGrid().SelectedItem);
  }

  private void OnEditItemClick(object sender, ItemClickEventArgs e)
  {
    if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
    {
      // The ID is read here, not inside the lambda, so the dialog opens for the row that was
      // selected at the time of the click even if the selection changes before the window is
      // built.
      TypeSafeObjectID<TrustDistributionObject> trustDistributionID = GetGrid().SelectedItem.TrustDistributionObject.TypeSafeTrustDistributionObjectID;
      DialogLauncher.ShowDialogSafely(() => new TrustDistributionEditWindow(GetUserSession(), trustDistributionID), GetHost().GetOwnerWindow());
    }
  }
}

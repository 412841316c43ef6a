using System;
using System.Collections.Generic;
using System.Windows;

using DevExpress.Xpf.Bars;

using PortfolioManager.BusinessModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend;
using PortfolioManager.Util.PropertyChangedLinker;
using Views;

using DividendObject = PortfolioManager.DatabaseModel.DividendObject;

/// <summary>
/// Grid view panel for dividends.
/// </summary>
public sealed partial class DividendsGridPanel : GridViewPanelBase<Dividend, DividendViewModel>
{
    #region Private Fields

    /// <summary>
    /// These IDs resolve to the names that register each button and later look it up in BarItems
    /// and RowCellMenuButtons. Both lookups must resolve to the same string, or the indexers in
    /// _SetControlsBasedOnSelection will miss the button.
    /// </summary>
    private const int EditDividendButtonNameId = -467576658;
    private const int DeleteDividendButtonNameId = -467576656;
    private const int AddDocumentButtonNameId = -467573488;
    private const int ShowDocumentButtonNameId = -467576100;
    private const int DistributionsButtonNameId = -467576160;
    private const int LaunchActionButtonNameId = -467574238;

    /// <summary>
    /// The grid view panel model
    /// </summary>
    private readonly DividendsGridViewPanelModel _gridViewPanelModel;

    /// <summary>
    /// The grid view panel model working copy
    /// </summary>
    private DividendsWorkingCopy _gridViewPanelModelWorkingCopy;

    /// <summary>
    /// Weak listeners let the message manager and the buttons hold this panel without keeping it
    /// alive once it is closed.
    /// </summary>
    private WeakEventListener<MessageEventArgs> _DividendsChangedListener;

    private WeakEventListener<ItemClickEventArgs> _EditDividendBarButtonListener;
    private WeakEventListener<ItemClickEventArgs> _DeleteDividendBarButtonListener;
    private WeakEventListener<ItemClickEventArgs> _AddDocumentBarButtonListener;
    private WeakEventListener<ItemClickEventArgs> _ShowDocumentBarButtonListener;
    private WeakEventListener<ItemClickEventArgs> _DistributionsBarButtonListener;
    private WeakEventListener<ItemClickEventArgs> _LaunchActionBarButtonListener;
    #endregion Private Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DividendsGridPanel"/> class.
    /// </summary>
    public DividendsGridPanel(DocumentPanelManager panelManager, UserSession session) :
        base(panelManager, session, ResourceStrings.Lookup(-467576696))
    {
        // The model must exist before SetPropertyLinkings and _UpdateShowAllBarButtons read
        // ShowAll from it.
        _gridViewPanelModel = new DividendsGridViewPanelModel();

        // The listeners must be created here, before _ConfigureBarButtons passes them to
        // AddRowCellMenuButton. Otherwise the buttons would be registered with null listeners.
        SetEventHandlers();
        _SetColumnContent();
        // Every action button starts disabled, because _InitializeBarButtonContent switches it
        // off. It is only switched on when a row is selected.
        _ConfigureBarButtons();
        SetGridFormatting();
        SetPropertyLinkings();
        // This sets the initial enabled state once, because the linking subscription only reacts
        // to later changes of ShowAll.
        _UpdateShowAllBarButtons();

        CreateJob().ViewContent = GetGrid().Grid;

        // This subscribes last, so a ReloadDividends message can only trigger ReloadData after
        // the grid, buttons and view content are in place.
        _SetDataBinding();
    }

    #endregion Constructor

    #region BaseClass Overrides

    /// <summary>
    /// Make working copy
    /// </summary>
    protected override void OnLoadingStarted()
    {
        // The base edit runs first, then the working copy is taken. CreateLoadTask reads the
        // copy, so it depends on BeginEdit having run, or the field is still null.
        base.OnLoadingStarted();

        _gridViewPanelModelWorkingCopy = _gridViewPanelModel.MakeWorkingCopy();
    }

    /// <summary>
    /// Gets the business models.
    /// </summary>
    /// <returns>The data source of the grid</returns>
    protected override Optional<ListValuePair<Dividend, DividendViewModel>> CreateLoadTask()
    {
        BusinessModelStateImpl dataState = new BusinessModelStateImpl(GetUserSession());
        // The date range is applied only while ShowAll is off.
        if (!_gridViewPanelModelWorkingCopy.ShowAll())
        {
            // An invalid range is never used for loading. The user sees an error, and the loader
            // is still built, just without a date range.
            if (_gridViewPanelModelWorkingCopy.DateTimeRange().IsValid(false))
                dataState.DataRange.ExtendRange(true, _gridViewPanelModelWorkingCopy.DateTimeRange());
            else
                LogMessage(PortfolioManager.Core.MessageType.Error, ResourceStrings.Lookup(-467571948));
        }

        var modelLoader = new BusinessModelLoader(dataState, dataState.Session.UserObject.CurrencyObject);
        // The loader is bound to the panel manager's dispatcher, so the loaded models belong to
        // the UI thread that owns the grid.
        modelLoader.BindDispatcher(GetHost().GetDispatcher());
        return new ListValuePair<Dividend, DividendViewModel>(modelLoader.BusinessModels, DividendViewModel.GetConverter());
    }

    /// <summary>
    /// Enables or disables the "show all" dependent bar buttons.
    /// </summary>
    private void _UpdateShowAllBarButtons()
    {
        // When ShowAll is on, these two bar items are disabled. The state is the inverse of the
        // flag.
        CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !_gridViewPanelModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_gridViewPanelModel.ShowAll;
    }

    /// <summary>
    /// Sets the event handlers.
    /// </summary>
    private void SetEventHandlers()
    {
        // Any dividend change anywhere reloads the whole list. The message contents are ignored.
        _DividendsChangedListener = new WeakEventListener<MessageEventArgs>((o, e) => Refresh());

        _EditDividendBarButtonListener = new WeakEventListener<ItemClickEventArgs>(_EditDividendBarButtonClicked);
        _DeleteDividendBarButtonListener = new WeakEventListener<ItemClickEventArgs>(_DeleteDividendBarButtonClicked);
        _AddDocumentBarButtonListener = new WeakEventListener<ItemClickEventArgs>(_AddDocumentForDividendBarButtonClicked);
        _ShowDocumentBarButtonListener = new WeakEventListener<ItemClickEventArgs>(_ShowDocumentForDividendBarButtonClicked);
        _DistributionsBarButtonListener = new WeakEventListener<ItemClickEventArgs>(_DistributionsBarButtonClicked);
        _LaunchActionBarButtonListener = new WeakEventListener<ItemClickEventArgs>((o, e) =>
        {
            // Nothing is launched without a selected row. The validation reports the missing
            // selection against the owner window.
            if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
            {
                var values = new Dictionary<string, object>();
                // The writer fills the fields of the selected dividend into a single dictionary,
                // which is passed as a one-element sequence. The launcher receives those values
                // together with the dividend entry from the catalog.
                DividendRecordWriter.WriteDividendFields(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(values));
                ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetDividendEntry(), values, GetHost().GetOwnerWindow());
            }
        });
    }

    /// <summary>
    /// Subscribes to dividend change notifications.
    /// </summary>
    private void _SetDataBinding()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadDividends, GetSession(), _DividendsChangedListener, true);
    }

    /// <summary>
    /// Configures the bar buttons.
    /// </summary>
    private void _ConfigureBarButtons()
    {
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(EditDividendButtonNameId), ResourceStrings.Lookup(-467478749), ResourceStrings.Lookup(-467573257), _EditDividendBarButtonListener, _InitializeBarButtonContent);
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(DeleteDividendButtonNameId), ResourceStrings.Lookup(-467576744), ResourceStrings.Lookup(-467573402), _DeleteDividendBarButtonListener, _InitializeBarButtonContent);
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(AddDocumentButtonNameId), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465), _AddDocumentBarButtonListener, _InitializeBarButtonContent);
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(ShowDocumentButtonNameId), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180), _ShowDocumentBarButtonListener, _InitializeBarButtonContent);
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(DistributionsButtonNameId), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225), _DistributionsBarButtonListener, _InitializeBarButtonContent);
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(LaunchActionButtonNameId), ResourceStrings.Lookup(-467573812), ResourceStrings.Lookup(-467573778), _LaunchActionBarButtonListener, _InitializeBarButtonContent);
    }

    /// <summary>
    /// The row actions that _SetControlsBasedOnSelection toggles on the bar and the date range items
    /// that _UpdateShowAllBarButtons follows.
    /// </summary>
    private void SetGridFormatting()
    {
        AddPanelBar();
        AddRowActionBarItem(ResourceStrings.Lookup(EditDividendButtonNameId), ResourceStrings.Lookup(-467478749), ResourceStrings.Lookup(-467573257), _EditDividendBarButtonListener);
        AddRowActionBarItem(ResourceStrings.Lookup(DeleteDividendButtonNameId), ResourceStrings.Lookup(-467576744), ResourceStrings.Lookup(-467573402), _DeleteDividendBarButtonListener);
        AddRowActionBarItem(ResourceStrings.Lookup(AddDocumentButtonNameId), ResourceStrings.Lookup(-467479103), ResourceStrings.Lookup(-467573465), _AddDocumentBarButtonListener);
        AddRowActionBarItem(ResourceStrings.Lookup(ShowDocumentButtonNameId), ResourceStrings.Lookup(-467576091), ResourceStrings.Lookup(-467576180), _ShowDocumentBarButtonListener);
        AddRowActionBarItem(ResourceStrings.Lookup(DistributionsButtonNameId), ResourceStrings.Lookup(-467576245), ResourceStrings.Lookup(-467576225), _DistributionsBarButtonListener);
        AddDateRangeBarItems(_gridViewPanelModel.DateTimeRange);
    }

    /// <summary>
    /// Sets the property linkings.
    /// </summary>
    private void SetPropertyLinkings()
    {
        // Changes to ShowAll and to the grid selection keep the button states in sync after
        // construction.
        GetPropertyChangedLinks().SubscribeLazy(_gridViewPanelModel, model => model.ShowAll, _UpdateShowAllBarButtons);
        GetPropertyChangedLinks().SubscribeLazy(GetGrid(), grid => grid.SelectedItem, _SetControlsBasedOnSelection);
    }
    #endregion BaseClass Overrides

    #region Event Handlers

    /// <summary>
    /// Initializes the bar button content.
    /// </summary>
    /// <param name="barButton">The bar button.</param>
    private void _InitializeBarButtonContent(BarButtonItem barButton)
    {
        // This is called for every row-cell menu button, so no action is usable before a selection
        // exists.
        barButton.IsEnabled = false;
    }

    /// <summary>
    /// Enables or disables the actions depending on the selected row.
    /// </summary>
    private void _SetControlsBasedOnSelection()
    {
        bool hasSelection = GetGrid().SelectedItem != null;

        // Each action exists both as a panel bar item and as a row-cell menu button, and both must
        // be toggled together.
        CreateJob().BarItems[ResourceStrings.Lookup(EditDividendButtonNameId)].IsEnabled = hasSelection;
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(EditDividendButtonNameId)].IsEnabled = hasSelection;
        CreateJob().BarItems[ResourceStrings.Lookup(DeleteDividendButtonNameId)].IsEnabled = hasSelection;
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(DeleteDividendButtonNameId)].IsEnabled = hasSelection;
        CreateJob().BarItems[ResourceStrings.Lookup(AddDocumentButtonNameId)].IsEnabled = hasSelection;
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(AddDocumentButtonNameId)].IsEnabled = hasSelection;
        CreateJob().BarItems[ResourceStrings.Lookup(ShowDocumentButtonNameId)].IsEnabled = hasSelection;
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(ShowDocumentButtonNameId)].IsEnabled = hasSelection;
        CreateJob().BarItems[ResourceStrings.Lookup(DistributionsButtonNameId)].IsEnabled = hasSelection;
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(DistributionsButtonNameId)].IsEnabled = hasSelection;
        // Launch Action is toggled only in the row-cell menu and has no bar item entry here.
        GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(LaunchActionButtonNameId)].IsEnabled = hasSelection;
    }

    #endregion Event Handlers

    #region Formatting

    /// <summary>
    /// Sets the content of the columns.
    /// </summary>
    private void _SetColumnContent()
    {
        GetGrid().AddMarketColumn(x => x.Market, ResourceStrings.Lookup(-467429710), column => column.SetVisible(true));
        GetGrid().AddTickerColumn(x => x.StockTicker, ResourceStrings.Lookup(-467433451), column => column.SetVisible(true));
        // Both date columns share the same format string.
        GetGrid().AddTypeColumn(x => x.ExIncomeDate, ResourceStrings.Lookup(-467575838), ResourceStrings.Lookup(-467574621), null);
        GetGrid().AddTypeColumn(x => x.IncomePaymentDate, ResourceStrings.Lookup(-467575812), ResourceStrings.Lookup(-467574621), null);
        GetGrid().AddConverterColumn(x => x.IsPayedOut, ResourceStrings.Lookup(-467575933), null);
        GetGrid().AddConverterColumn(x => x.IsReinvested, ResourceStrings.Lookup(-467575914), null);
        GetGrid().AddTypeColumn(x => x.Quantity, ResourceStrings.Lookup(-467415430), AppSettingsStore.Instance.UserGeneralSettings.GetIncomeQuantityValueDisplayFormatString(0), null);
        GetGrid().AddMoneyColumn(x => x.RatePerUnit, ResourceStrings.Lookup(-467575878), false, null);
        GetGrid().AddObjectColumn(x => x.TaxCredit, ResourceStrings.Lookup(-467576806), false, null);
        GetGrid().AddObjectColumn(x => x.TaxDeducted, ResourceStrings.Lookup(-467576789), false, null);
        GetGrid().AddMoneyColumn(x => x.ForeignTaxDeducted, ResourceStrings.Lookup(-467576770), false, null);
        GetGrid().AddMoneyColumn(x => x.NetIncomeAmount, ResourceStrings.Lookup(-467576621), false, null);
        GetGrid().AddObjectColumn(x => x.AverageYieldOnCost, ResourceStrings.Lookup(-467576608), false, null);
    }

    #endregion Formatting

    #region Action Handlers

    /// <summary>
    /// Shows the details of the selected dividend.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void _EditDividendBarButtonClicked(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            // Each click uses its own data holder, so the edit works on a fresh copy of the record
            // rather than on the grid's model.
            UserDataHolder dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);
            DividendObject dividendObject;
            // If the record can no longer be found, for example after it was deleted elsewhere,
            // the click silently does nothing.
            if (dataHolder.TryGetObject<DividendObject>(GetGrid().SelectedItem.DividendObject.TypeSafeDividendObjectID, out dividendObject))
            {
                // The object is attached to the dividend set before its details are requested from
                // the same options.
                dataHolder.GetOptions().Incomes().Add(dividendObject);
                var details = dataHolder.GetOptions().GetIncomeByKey(dividendObject);
                DialogLauncher.ShowDialogSafely(() => new DividendDetailsView(GetUserSession(), details), GetHost().GetOwnerWindow());
            }
        }
    }

    /// <summary>
    /// Deletes the selected dividend.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void _DeleteDividendBarButtonClicked(object sender, ItemClickEventArgs e)
    {
        // Deletion needs both a selected row and the user's confirmation. The check on the
        // selection runs first, so no confirmation is asked without a row.
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) && ValidationDialogs.ConfirmAction(GetHost().GetOwnerWindow()))
        {
            UserDataHolder dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);
            DividendObject dividendObject;
            if (dataHolder.TryGetObject<DividendObject>(GetGrid().SelectedItem.DividendObject.TypeSafeDividendObjectID, out dividendObject))
            {
                // The object is attached first, so the set tracks it and can mark it deleted.
                // Nothing is persisted until CommitChanges.
                dataHolder.GetOptions().Incomes().Add(dividendObject);
                dataHolder.GetOptions().Incomes().Remove(dividendObject);
                dataHolder.GetSession().Refresh();
            }
        }
    }

    /// <summary>
    /// Adds a document to the selected dividend.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void _AddDocumentForDividendBarButtonClicked(object sender, ItemClickEventArgs e)
    {
        DividendActions.AddDocument(GetHost().GetOwnerWindow(), GetUserSession(), GetGrid().SelectedItem);
    }

    /// <summary>
    /// Shows the document of the selected dividend.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void _ShowDocumentForDividendBarButtonClicked(object sender, ItemClickEventArgs e)
    {
        DividendActions.ShowDocument(GetHost().GetOwnerWindow(), GetUserSession(), GetGrid().SelectedItem);
    }

    /// <summary>
    /// Shows the distributions of the selected dividend.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void _DistributionsBarButtonClicked(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            // The ID is captured before the dialog factory runs, so the window opens for the row
            // that was selected at click time.
            var dividendObjectId = GetGrid().SelectedItem.DividendObject.TypeSafeDividendObjectID;
            DialogLauncher.ShowDialogSafely(() => new DividendDistributionsWindow(GetUserSession(), dividendObjectId), GetHost().GetOwnerWindow());
        }
    }

    #endregion Action Handlers
}

/*
 * Shows a grid of accounts filtered by one fixed status and wires open, update, export,
 * new-account and refresh actions to it. The constructor builds the listeners first, because the
 * row menu and the bar take those listener fields. Each load calls OnLoadingStarted, which
 * snapshots the panel model, and then CreateLoadTask, which reads that snapshot. Selection changes
 * turn the account actions on and off, ShowAll changes update two bar items, and a ReloadAccounts
 * message triggers a refresh. Account actions read the grid's selected item and load the account
 * again through a new UserDataHolder.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Account;
using PortfolioManager.Util.PropertyChangedLinker;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class AccountsPanel : GridViewPanelBase<Account, DividendViewModel>
{
    #region Fields

    /// <summary>
    /// Set once in the constructor and applied as the status filter on every load in
    /// CreateLoadTask.
    /// </summary>
    private readonly AccountStatusType _accountStatusType;

    private readonly AccountsGridViewPanelModel _gridViewPanelModel;

    /// <summary>
    /// Null until the first OnLoadingStarted, and replaced on each load after that; CreateLoadTask
    /// relies on it already being set.
    /// </summary>
    private AccountWorkingCopy _workingCopy;

    /// <summary>
    /// The listener fields keep each handler object referenced for the panel's lifetime. The same
    /// instance is passed to every button that shares an action.
    /// </summary>
    private WeakEventListener<MessageEventArgs> _reloadAccountsMessageListener;

    private WeakEventListener<ItemClickEventArgs> _newAccountListener;

    private WeakEventListener<ItemClickEventArgs> _openAccountListener;

    private WeakEventListener<ItemClickEventArgs> _updateAccountListener;

    private WeakEventListener<ItemClickEventArgs> _exportAccountListener;

    private WeakEventListener<ItemClickEventArgs> _reloadListener;

    #endregion

    #region Constructors

    public AccountsPanel(DocumentPanelManager panelManager, UserSession userSession, AccountStatusType accountStatusType)
        : base(panelManager, userSession, ResourceStrings.Lookup(-467574075))
    {
        // Example: a panel built with one status value lists only accounts of that status, however
        // many times it refreshes.
        _accountStatusType = accountStatusType;

        _gridViewPanelModel = new AccountsGridViewPanelModel();

        // This must run first; the two Define* calls below pass these listener fields, which would
        // still be null before it.
        DefineEventListeners();
        BindGridColumns();
        DefineGridRowCellMenuButtons();
        DefineMenuBarButtons();

        // Called after DefineMenuBarButtons, since RegulateMenuBarButtons indexes BarItems by key
        // and those items must already exist. The direct call applies the current ShowAll value
        // now instead of waiting for a change.
        DefineGridViewPanelModelValueChangeEventHandlers();
        RegulateMenuBarButtons();

        CreateJob().ViewContent = GetGrid().Grid;

        // Subscribed last, so a reload message can only arrive once the grid and the buttons are
        // in place.
        SubscribeReloadAccountsMessageReceived();
    }

    #endregion

    #region Methods

    #region Event Handler

    private void DefineEventListeners()
    {
        _reloadAccountsMessageListener = new WeakEventListener<MessageEventArgs>(new EventHandler<MessageEventArgs>((sender, args) =>
        {
            // Views.MessageType is named in full here because MessageType alone is aliased to the
            // Core enum used for LogMessage.
            if (args.Message == Views.MessageType.ReloadAccounts)
            {
                Refresh();
            }
        }));

        _newAccountListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(NewAccountButton_ItemClick));
        _openAccountListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(OpenAccountButton_ItemClick));
        _updateAccountListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(UpdateAccountButton_ItemClick));

        _exportAccountListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>((sender, args) =>
        {
            // If nothing is selected, the validation dialog stops the export before any field is
            // read.
            if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                // The dictionary is wrapped as a one-element sequence, and AppendAccountFields
                // fills that same dictionary, which is then passed to ActionLauncher.
                AccountSerializer.AppendAccountFields(GetGrid().SelectedItem, SequenceExtensions.ToSingleEnumerable(parameters));
                ActionLauncher.Launch(GetUserSession(), DomainCatalog.Current().GetAccountEntry(), parameters, GetHost().GetOwnerWindow());
            }
        }));

        _reloadListener = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>((sender, args) => Refresh()));
    }

    private void DefineGridRowCellMenuButtons()
    {
        // Each lookup key is used again in RegulateAccountRowCellMenuButtons to find the button.
        // All three start disabled, because no row is selected yet.
        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574022), ResourceStrings.Lookup(-467574129),
            ResourceStrings.Lookup(-467574126), _openAccountListener, button => button.IsEnabled = false);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574205), ResourceStrings.Lookup(-467574166),
            ResourceStrings.Lookup(-467574145), _updateAccountListener, button => button.IsEnabled = false);

        GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467574238), ResourceStrings.Lookup(-467573812),
            ResourceStrings.Lookup(-467573778), _exportAccountListener, button => button.IsEnabled = false);
    }

    private void NewAccountButton_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Each click builds a new holder, and the window gets that holder's account collection,
        // not the grid's rows.
        UserDataHolder dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);

        DialogLauncher.ShowDialogSafely(() => new NewAccountWindow(GetUserSession(), dataHolder.GetDividends().GetAccounts()),
            GetHost().GetOwnerWindow());
    }

    private void OpenAccountButton_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem))
        {
            Account account = GetGrid().SelectedItem;

            // Only the ID is passed on, so OpenAccount loads a fresh object rather than reusing
            // the grid's Account wrapper.
            OpenAccount(account.AccountObject.TypeSafeAccountObjectID);
        }
    }

    private void OpenAccount(TypeSafeObjectID<AccountObject> accountObjectID)
    {
        UserDataHolder dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);

        AccountObject accountObject;
        // A failed lookup, for example when the account was removed after the grid loaded, throws
        // a BusinessException instead of opening an empty window.
        if (!UserDataHolder.TryGetObjectInUnitOfWork(dataHolder.GetSession().CreateUnitOfWork(), accountObjectID, out accountObject))
        {
            throw new BusinessException(ResourceStrings.Lookup(-467571299));
        }

        // The account is put in the holder's collection before the read-only collection is built
        // from it for the edit window.
        dataHolder.GetDividends().GetAccounts().Add(accountObject);

        IReadOnlyModelCollection<AccountObject, AccountObject> accountObjectRef = dataHolder.GetDividends().GetReadOnlyCollection(accountObject);

        DialogLauncher.ShowDialogSafely(() => new EditAccountWindow(GetUserSession(), accountObjectRef), GetHost().GetOwnerWindow());
    }

    private void UpdateAccountButton_ItemClick(object sender, ItemClickEventArgs e)
    {
        // The && means the confirmation is only asked once a row is selected, and either refusal
        // leaves the account unchanged.
        if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) &&
            ValidationDialogs.ConfirmAction(GetHost().GetOwnerWindow()))
        {
            Account account = GetGrid().SelectedItem;

            UpdateAccount(account.AccountObject.TypeSafeAccountObjectID);
        }
    }

    private void UpdateAccount(TypeSafeObjectID<AccountObject> accountObjectID)
    {
        UserDataHolder dataHolder = new UserDataHolder(GetUserSession().GetUserId(), false, true);

        AccountObject accountObject;
        // This uses the same lookup and failure message as OpenAccount, so a missing account also
        // throws here.
        if (!UserDataHolder.TryGetObjectInUnitOfWork(dataHolder.GetSession().CreateUnitOfWork(), accountObjectID, out accountObject))
        {
            throw new BusinessException(ResourceStrings.Lookup(-467571299));
        }

        // Marking the account for saving and committing is how this code writes it back.
        accountObject.Save();
        dataHolder.GetDividends().GetAccounts().Add(accountObject);
        // After the save, the session is refreshed so that this holder's session reloads its
        // state.
        dataHolder.GetSession().Refresh();
    }

    #endregion

    /// <summary>
    /// The open and update actions sit on the panel's bar as well as in the row menu; the date
    /// range items follow ShowAll (RegulateMenuBarButtons).
    /// </summary>
    private void DefineMenuBarButtons()
    {
        AddPanelBar();
        // These take the same keys and listeners as the matching row menu buttons, so
        // RegulateAccountRowCellMenuButtons toggles both copies together.
        AddRowActionBarItem(ResourceStrings.Lookup(-467574022), ResourceStrings.Lookup(-467574129),
            ResourceStrings.Lookup(-467574126), _openAccountListener);
        AddRowActionBarItem(ResourceStrings.Lookup(-467574205), ResourceStrings.Lookup(-467574166),
            ResourceStrings.Lookup(-467574145), _updateAccountListener);
        AddDateRangeBarItems(_gridViewPanelModel.DateTimeRange);
        AddRefreshBarItem(_reloadListener);
    }

    #region Columns

    /// <summary>
    /// The lambdas read through AccountTransactions for the count, balance and totals, so those
    /// columns show what each loaded Account carries.
    /// </summary>
    public void BindGridColumns()
    {
        GetGrid().AddConverterColumn(account => account.Name, ResourceStrings.Lookup(-467430428), options => options.SetVisible(true));
        GetGrid().AddHtmlColumn(account => account.Description, ResourceStrings.Lookup(-467417051), options => options.SetVisible(true));
        GetGrid().AddLinkColumn(account => account.AccountTransactions.TransactionsCount, ResourceStrings.Lookup(-467573895), false, null);
        GetGrid().AddMoneyColumn(account => account.InitialBalance, ResourceStrings.Lookup(-467574010), false, null);
        GetGrid().AddMoneyColumn(account => account.AccountTransactions.Balance, ResourceStrings.Lookup(-467528318), false, null);
        GetGrid().AddMoneyColumn(account => account.AccountTransactions.TotalCredits, ResourceStrings.Lookup(-467573976), false, null);
        GetGrid().AddMoneyColumn(account => account.AccountTransactions.TotalDebits, ResourceStrings.Lookup(-467573956), false, null);
    }

    #endregion

    #region Context

    private void DefineGridViewPanelModelValueChangeEventHandlers()
    {
        // ShowAll changes go to RegulateMenuBarButtons, and grid selection changes go to
        // RegulateAccountRowCellMenuButtons.
        GetPropertyChangedLinks().SubscribeLazy(_gridViewPanelModel, x => x.ShowAll, RegulateMenuBarButtons);
        GetPropertyChangedLinks().SubscribeLazy(GetGrid(), x => x.SelectedItem, RegulateAccountRowCellMenuButtons);
    }

    #region Regulate

    private void SubscribeReloadAccountsMessageReceived()
    {
        // The listener filters on ReloadAccounts again before it refreshes, so other message types
        // never reload the grid.
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAccounts, GetSession(), _reloadAccountsMessageListener, true);
    }

    #endregion

    #endregion

    #endregion

    #region Overidden Methods

    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();

        // The working copy is taken after the base context exists; CreateLoadTask reads
        // it, so this must run first.
        _workingCopy = _gridViewPanelModel.MakeWorkingCopy();
    }

    protected override Optional<ListValuePair<Account, DividendViewModel>> CreateLoadTask()
    {
        BusinessModelStateImpl queryConfiguration = new BusinessModelStateImpl(GetUserSession());

        // The range only widens when both checks pass. An invalid panel model logs an error but
        // still loads, just without the extended range, and an invalid working copy skips both.
        if (!_workingCopy.IsNotValid())
        {
            if (_workingCopy.GetViewPanelModel().IsValid(false))
            {
                // This reads the snapshot taken in OnLoadingStarted, not _gridViewPanelModel, so
                // edits made during a load do not affect it.
                queryConfiguration.DataRange.ExtendRange(true, _workingCopy.GetViewPanelModel());
            }
            else
            {
                LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
            }
        }

        AccountFilter accountFilter = new AccountFilter(queryConfiguration);

        // The filters are set first and applied next; only then is the dispatcher bound and
        // BusinessModels read for the grid.
        accountFilter.FilterByStatus(_accountStatusType);
        accountFilter.ApplyFilters();
        accountFilter.BindDispatcher(GetHost().GetDispatcher());

        return new ListValuePair<Account, DividendViewModel>(accountFilter.BusinessModels, DividendViewModel.GetPrototype());
    }

    private void RegulateMenuBarButtons()
    {
        // Both items are enabled exactly when ShowAll is false. For example, with ShowAll true
        // both are disabled.
        CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !_gridViewPanelModel.ShowAll;
        CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !_gridViewPanelModel.ShowAll;
    }

    private void RegulateAccountRowCellMenuButtons()
    {
        // Export has only a row menu button, so it gets one line here, while open and update
        // switch both their bar item and their row button.
        if (GetGrid().SelectedItem == null)
        {
            CreateJob().BarItems[ResourceStrings.Lookup(-467574022)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574022)].IsEnabled = false;
            CreateJob().BarItems[ResourceStrings.Lookup(-467574205)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574205)].IsEnabled = false;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = false;
        }
        else
        {
            // Any non-null selection enables all five entries; which account is selected is not
            // checked here.
            CreateJob().BarItems[ResourceStrings.Lookup(-467574022)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574022)].IsEnabled = true;
            CreateJob().BarItems[ResourceStrings.Lookup(-467574205)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574205)].IsEnabled = true;
            GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467574238)].IsEnabled = true;
        }
    }

    #endregion
}

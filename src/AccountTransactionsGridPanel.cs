/*
 * Shows one account's transactions in a grid panel, with edit and delete actions on each row and
 * on the panel bar, plus a date range filter and a reload button. The constructor builds the
 * columns, menus and bindings, then subscribes to a reload message that refreshes the grid only
 * when the message names this account. Each load first copies the panel model, so CreateLoadTask
 * reads a fixed snapshot of the show-all flag and the date range. New, edit and delete each open
 * their own session committer and look up the account before opening a dialog or changing the
 * transaction list. The enabled state of edit and delete follows the grid selection, while the
 * date range items follow the show-all flag.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Bars;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Account;
using PortfolioManager.Util;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class AccountTransactionsGridPanel : GridViewPanelBase<IAccountTransaction, DividendViewModel> {
	/// <summary>
	/// Compared against the account ID carried by reload messages, so only reloads for this account
	/// refresh the panel.
	/// </summary>
	private readonly TypeSafeObjectID<AccountObject> accountObjectID;
	private readonly AccountGridViewPanelModel accountGridViewPanelModel;
	/// <summary>
	/// Set in OnLoadingStarted and read by CreateLoadTask, so it must exist before any load task is
	/// created.
	/// </summary>
	private AccountGridState accountGridViewPanelReloadInfo;
	/// <summary>
	/// Filled in by CreateEventListeners, which must run before the menus and the message
	/// subscription that take these listeners.
	/// </summary>
	private WeakEventListener<MessageEventArgs> weakMessageListener;
	private WeakEventListener<ItemClickEventArgs> weakNewMenuButtonClickListener;
	private WeakEventListener<ItemClickEventArgs> weakEditMenuButtonClickListener;
	private WeakEventListener<ItemClickEventArgs> weakDeleteMenuButtonClickListener;
	private WeakEventListener<ItemClickEventArgs> weakRefreshMenuButtonClickListener;

	/// <summary>
	/// The order of calls matters: the listeners must exist before the buttons and the subscription
	/// use them, and the bar items must exist before UpdateShowAllCompatibleMenus looks them up by
	/// key.
	/// </summary>
	public AccountTransactionsGridPanel(DocumentPanelManager documentPanelManager, UserSession userSession, TypeSafeObjectID<AccountObject> accountObjectID) : base(documentPanelManager, userSession, ResourceStrings.Lookup(-467570748)) {
		this.accountObjectID = accountObjectID;
		accountGridViewPanelModel = new AccountGridViewPanelModel();
		CreateEventListeners();
		InitializeRelations();
		InitializeRowCellMenuButtons();
		InitializeAccountGridViewPanelMenu();
		InitializeBarItemEnabledStateManagerBindings();
		UpdateShowAllCompatibleMenus();
		CreateJob().ViewContent = GetGrid().Grid;
		// Subscribing comes last, once the grid and menus are built.
		SubscribeToMessages();
	}

	private void CreateEventListeners() {
		weakMessageListener = new WeakEventListener<MessageEventArgs>((sender, eventArgs) => {
			// The message data holds the target account ID as strings, and reloads for other
			// accounts are ignored.
			if (eventArgs.Message == Views.MessageType.ReloadAccountTransactions) {
				TypeSafeObjectID<AccountObject> reloadAccountObjectID = TypeSafeObjectID<AccountObject>.FromStrings(eventArgs.Data);
				if (accountObjectID == reloadAccountObjectID) {
					Refresh();
				}
			}
		});
		weakNewMenuButtonClickListener = new WeakEventListener<ItemClickEventArgs>(NewMenuButtonClickHandler);
		weakEditMenuButtonClickListener = new WeakEventListener<ItemClickEventArgs>((sender, eventArgs) => {
			// The && chain stops at the first failing check, so the type check runs only when a
			// row is selected, and the cast below runs only for a TransactionItem.
			if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) && ValidationDialogs.ValidateType<TransactionItem>(GetHost().GetOwnerWindow(), GetGrid().SelectedItem, ResourceStrings.Lookup(-467571380), ResourceStrings.Lookup(-467571330))) {
				TransactionItem transactionItem = (TransactionItem) GetGrid().SelectedItem;
				StartEditAccountTransaction(transactionItem.AccountTransactionObject.TypeSafeAccountTransactionObjectID);
			}
		});
		weakDeleteMenuButtonClickListener = new WeakEventListener<ItemClickEventArgs>((sender, eventArgs) => {
			// Confirmation is asked after the null check but before the type check, so a confirmed
			// action on a row of another type still stops.
			if (ValidationDialogs.ValidateNotNull(GetHost().GetOwnerWindow(), GetGrid().SelectedItem) && ValidationDialogs.ConfirmAction(GetHost().GetOwnerWindow()) && ValidationDialogs.ValidateType<TransactionItem>(GetHost().GetOwnerWindow(), GetGrid().SelectedItem, ResourceStrings.Lookup(-467571380), ResourceStrings.Lookup(-467571330))) {
				TransactionItem transactionItem = (TransactionItem) GetGrid().SelectedItem;
				DeleteMenuButtonClickHandler(transactionItem.AccountTransactionObject.TypeSafeAccountTransactionObjectID);
			}
		});
		weakRefreshMenuButtonClickListener = new WeakEventListener<ItemClickEventArgs>((sender, eventArgs) => {
			Refresh();
		});
	}

	private void InitializeBarItemEnabledStateManagerBindings() {
		PropertyChangedLinker.PropertyChangedLinks links = GetPropertyChangedLinks();
		// When the model's ShowAll changes, the date range items are switched on or off again.
		links.SubscribeLazy(accountGridViewPanelModel, m => m.ShowAll, UpdateShowAllCompatibleMenus);
		PropertyChangedLinker.PropertyChangedLinks gridLinks = GetPropertyChangedLinks();
		// Each change in grid selection recomputes whether edit and delete are enabled.
		gridLinks.SubscribeLazy(GetGrid(), g => g.SelectedItem, UpdateMenuButtonEnabledState);
	}

	private void SubscribeToMessages() {
		MessageManager messageManager = MessageManager.GetInstance();
		messageManager.Subscribe(Views.MessageType.ReloadAccountTransactions, GetSession(), weakMessageListener, true);
	}

	private void InitializeRowCellMenuButtons() {
		// Row buttons start disabled through their init callback, and UpdateMenuButtonEnabledState
		// enables them once a transaction row is selected.
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467570716), ResourceStrings.Lookup(-467471017), ResourceStrings.Lookup(-467570812), weakEditMenuButtonClickListener, (sender) => {
			sender.IsEnabled = false;
		});
		GetGrid().AddRowCellMenuButton(ResourceStrings.Lookup(-467570767), ResourceStrings.Lookup(-467570857), ResourceStrings.Lookup(-467570828), weakDeleteMenuButtonClickListener, (sender) => {
			sender.IsEnabled = false;
		});
	}

	/// <summary>
	/// The edit and delete actions that UpdateMenuButtonEnabledState toggles on the bar, the date
	/// range items that UpdateShowAllCompatibleMenus follows and the reload button.
	/// </summary>
	private void InitializeAccountGridViewPanelMenu() {
		AddPanelBar();
		// The bar items reuse the row buttons' key strings and listeners, so both paths run the
		// same handler and can be toggled by the same key.
		AddRowActionBarItem(ResourceStrings.Lookup(-467570716), ResourceStrings.Lookup(-467471017), ResourceStrings.Lookup(-467570812), weakEditMenuButtonClickListener);
		AddRowActionBarItem(ResourceStrings.Lookup(-467570767), ResourceStrings.Lookup(-467570857), ResourceStrings.Lookup(-467570828), weakDeleteMenuButtonClickListener);
		AddDateRangeBarItems(accountGridViewPanelModel.DateTimeRange);
		AddRefreshBarItem(weakRefreshMenuButtonClickListener);
	}

	private void InitializeRelations() {
		GetGrid().AddConverterColumn(r => r.TransactionDate, ResourceStrings.Lookup(-467443449), null);
		GetGrid().AddConverterColumn(r => r.Category, ResourceStrings.Lookup(-467416658), null);
		GetGrid().AddMoneyColumn(r => r.Amount, ResourceStrings.Lookup(-467571651), false, null);
		GetGrid().AddMoneyColumn(r => r.AmountInAccountCurrency, ResourceStrings.Lookup(-467571257), false, null);
		GetGrid().AddHtmlColumn(r => r.Description, ResourceStrings.Lookup(-467417051), null);
	}

	protected override void OnLoadingStarted() {
		base.OnLoadingStarted();
		// The snapshot is taken when loading starts, so edits to the model during a load do not
		// change the running query.
		accountGridViewPanelReloadInfo = accountGridViewPanelModel.MakeWorkingCopy();
	}

	protected override Optional<ListValuePair<IAccountTransaction, DividendViewModel>> CreateLoadTask() {
		BusinessModelStateImpl readSettings = new BusinessModelStateImpl(GetUserSession());
		// When ShowAll is off, a valid date range is applied to the read settings; an invalid
		// range is logged and the read goes on without that range.
		if (!accountGridViewPanelReloadInfo.GetShowAll()) {
			if (accountGridViewPanelReloadInfo.GetDateTimeRange().IsValid(false)) {
				readSettings.DataRange.ExtendRange(true, accountGridViewPanelReloadInfo.GetDateTimeRange());
			} else {
				LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571948));
			}
		}

		// If the account is not in the cache, an error is logged and the shared empty value from
		// OptionFactory is returned instead of a list.
		if (!readSettings.BusinessModelCache.TryGetAccount(readSettings, accountObjectID, out Account account)) {
			LogMessage(MessageType.Error, ResourceStrings.Lookup(-467571228));
			return OptionFactory.GetSharedInstance();
		}

		account.AccountTransactions.DoNothing();
		// The account is bound to the host's dispatcher before its transaction models reach the
		// grid.
		account.BindDispatcher(GetHost().GetDispatcher());
		// The dividend view model is created empty, and the grid shows only the transaction list.
		return new ListValuePair<IAccountTransaction, DividendViewModel>(account.AccountTransactions.BusinessModels, DividendViewModel.CreateEmpty());
	}

	private void UpdateShowAllCompatibleMenus() {
		// Both date range items are disabled while ShowAll is on, because CreateLoadTask applies
		// no range in that case.
		CreateJob().BarItems[ResourceStrings.Lookup(-467572055)].IsEnabled = !accountGridViewPanelModel.ShowAll;
		CreateJob().BarItems[ResourceStrings.Lookup(-467572146)].IsEnabled = !accountGridViewPanelModel.ShowAll;
	}

	private void NewMenuButtonClickHandler(object sender, ItemClickEventArgs eventArgs) {
		XpoSessionCommitter sessionCommitter = new XpoSessionCommitter(true);
		// A missing account is raised as a BusinessException here, whereas CreateLoadTask only
		// logs it.
		if (!UserDataHolder.TryGetObjectInUnitOfWork(sessionCommitter.CreateUnitOfWork(), accountObjectID, out AccountObject accountObject)) {
			throw new BusinessException(ResourceStrings.Lookup(-467571299));
		}

		AccountTransactionList accountTransactionList = new AccountTransactionList(sessionCommitter, false, accountObject);
		// The dialog gets the transaction collection of a list built over the fetched account and
		// this committer.
		DialogLauncher.ShowDialogSafely(() => new TransactionDetailsDialog(GetUserSession(), accountTransactionList.GetTransactions()), GetHost().GetOwnerWindow());
	}

	private void StartEditAccountTransaction(TypeSafeObjectID<AccountTransactionObject> accountTransactionObjectID) {
		XpoSessionCommitter sessionCommitter = new XpoSessionCommitter(true);
		if (!UserDataHolder.TryGetObjectInUnitOfWork(sessionCommitter.CreateUnitOfWork(), accountObjectID, out AccountObject accountObject)) {
			throw new BusinessException(ResourceStrings.Lookup(-467571299));
		}

		if (!UserDataHolder.TryGetObjectInUnitOfWork(sessionCommitter.CreateUnitOfWork(), accountTransactionObjectID, out AccountTransactionObject accountTransactionObject)) {
			throw new BusinessException(ResourceStrings.Lookup(-467571425));
		}

		AccountTransactionList accountTransactionList = new AccountTransactionList(sessionCommitter, false, accountObject);
		// The selected transaction is added to the list before its key is resolved, and the edit
		// window receives the resolved collection.
		accountTransactionList.GetTransactions().Add(accountTransactionObject);
		IReadOnlyModelCollection<AccountTransactionObject, AccountTransactionObject> transactionCollection = accountTransactionList.ResolveTransactionKey(accountTransactionObject);
		DialogLauncher.ShowDialogSafely(() => new EditAccountTransactionWindow(GetUserSession(), transactionCollection), GetHost().GetOwnerWindow());
	}

	private void DeleteMenuButtonClickHandler(TypeSafeObjectID<AccountTransactionObject> accountTransactionObjectID) {
		XpoSessionCommitter sessionCommitter = new XpoSessionCommitter(true);
		if (!UserDataHolder.TryGetObjectInUnitOfWork(sessionCommitter.CreateUnitOfWork(), accountObjectID, out AccountObject accountObject)) {
			throw new BusinessException(ResourceStrings.Lookup(-467571299));
		}

		if (!UserDataHolder.TryGetObjectInUnitOfWork(sessionCommitter.CreateUnitOfWork(), accountTransactionObjectID, out AccountTransactionObject accountTransactionObject)) {
			throw new BusinessException(ResourceStrings.Lookup(-467571425));
		}

		AccountTransactionList accountTransactionList = new AccountTransactionList(sessionCommitter, false, accountObject);
		accountTransactionList.GetTransactions().Add(accountTransactionObject);
		accountTransactionList.GetTransactions().Remove(accountTransactionObject);
		sessionCommitter.Refresh();
	}

	private void UpdateMenuButtonEnabledState() {
		// Each action's bar item and row button share one key and are set together, and a
		// selection that is not a TransactionItem disables both actions, just as no selection
		// does.
		if (GetGrid().SelectedItem != null && GetGrid().SelectedItem is TransactionItem) {
			CreateJob().BarItems[ResourceStrings.Lookup(-467570716)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467570716)].IsEnabled = true;
			CreateJob().BarItems[ResourceStrings.Lookup(-467570767)].IsEnabled = true;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467570767)].IsEnabled = true;
		} else {
			CreateJob().BarItems[ResourceStrings.Lookup(-467570716)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467570716)].IsEnabled = false;
			CreateJob().BarItems[ResourceStrings.Lookup(-467570767)].IsEnabled = false;
			GetGrid().RowCellMenuButtons[ResourceStrings.Lookup(-467570767)].IsEnabled = false;
		}
	}
}

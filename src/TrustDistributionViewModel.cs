/*
 * Presents the session's trust distribution incomes along with relay commands that act on the
 * current selection. The selection lives in a list, and SelectedTrustDistributionObject is its
 * first item or null. Each command that needs a selection first checks it through EntityValidator
 * with the view's dialog service. It then calls the view or the session's cash flows, and several
 * commands end by refreshing the session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public sealed class TrustDistributionViewModel : PortfolioViewModelBase<ITrustDistributionListener>, IEditorHost<ITrustDistributionListener> {
    private readonly IList<TrustDistributionObject> _selectedTrustDistributionObjects;
    private readonly ICommand _newCommand;
    private readonly ICommand _deleteCommand;
    private readonly ICommand _editCommand;
    private readonly ICommand _newPayoutCommand;
    private readonly ICommand _newReinvestmentCommand;
    private readonly ICommand _distributionsCommand;
    private readonly ICommand _generatePayoutsCommand;
    private readonly ICommand _proRataAnnualTaxStatementValuesCommand;
    private readonly ICommand _closeCommand;

    public TrustDistributionViewModel(ITrustDistributionListener view, UserSession session) : base(view, session, false, true) {
        // Starts empty and is never filled here; commands read whatever is put into it through
        // SelectedTrustDistributionObjects.
        _selectedTrustDistributionObjects = new ResultList<TrustDistributionObject>();
        _newCommand = new RelayCommand(CreateNew, false);
        _deleteCommand = new RelayCommand(() => {
            // Both checks must pass, in this order, before anything runs; the item-count
            // confirmation is asked for only when the selection is non-empty.
            if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedTrustDistributionObjects)
                && EntityValidator.ConfirmItemCount(View.GetDialogService(), SelectedTrustDistributionObjects)) {
                TrustDistributionLoader.CreateQuery(Session.UserObject, Session.GetCashFlows().Incomes());
                Session.GetCashFlows().Incomes().Add(EnumerableExtensions.ToBufferedList<TrustDistributionObject>(SelectedTrustDistributionObjects));
                Session.GetSession().Refresh();
            }
        }, false);
        _editCommand = new RelayCommand(Edit, false);
        _newPayoutCommand = new RelayCommand(NewPayout, false);
        _newReinvestmentCommand = new RelayCommand(NewReinvestment, false);
        _distributionsCommand = new RelayCommand(() => {
            if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedTrustDistributionObjects)) {
                // SelectedTrustDistributionObject is the first selected item, which the
                // single-item check above has accepted.
                View.OnTrustDistributionIdRemoved(PortfolioManagerState, SelectedTrustDistributionObject.TypeSafeTrustDistributionObjectID);
                // Each collection is reloaded before its change notification is raised, so
                // listeners see the reloaded data.
                SelectedTrustDistributionObject.PayoutObjects.Reload();
                SelectedTrustDistributionObject.OnIsPayedOutChanged();
                SelectedTrustDistributionObject.OpenShareTradeObjects.Reload();
                SelectedTrustDistributionObject.OnIsReinvestedChanged();
            }
        }, false);
        _generatePayoutsCommand = new RelayCommand(() => {
            AccountObject account;
            if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedTrustDistributionObjects)
                && View.TryGetAccount(PortfolioManagerState, Session.GetSession(), out account)) {
                IncomePayoutCollection.GeneratePayouts(Session, account, SelectedTrustDistributionObjects);
                // After generation, every selected distribution raises OnIsPayedOutChanged, not
                // only the first one.
                foreach (var distribution in SelectedTrustDistributionObjects) {
                    distribution.OnIsPayedOutChanged();
                }
            }
        }, false);
        _proRataAnnualTaxStatementValuesCommand = new RelayCommand(ShowProRataAnnualTaxStatementValues, false);
        _closeCommand = new RelayCommand(Close, false);
    }

    public ReadOnlyCustomBindingList<TrustDistributionObject> TrustDistributionObjects {
        // Reads through to the session's incomes collection on each get; nothing is cached here.
        get { return Session.GetCashFlows().Incomes().DatabaseModelObjectCollection; }
    }

    public TrustDistributionObject SelectedTrustDistributionObject {
        // Null when nothing is selected; commands that work on several items use the whole list
        // instead.
        get { return SelectedTrustDistributionObjects.FirstOrDefault(); }
    }

    public IList<TrustDistributionObject> SelectedTrustDistributionObjects {
        get { return _selectedTrustDistributionObjects; }
    }

    public PortfolioViewModelBase<ITrustDistributionListener> This {
        get { return this; }
    }

    public ICommand NewCommand {
        get { return _newCommand; }
    }

    public ICommand DeleteCommand {
        get { return _deleteCommand; }
    }

    public ICommand EditCommand {
        get { return _editCommand; }
    }

    public ICommand NewPayoutCommand {
        get { return _newPayoutCommand; }
    }

    public ICommand NewReinvestmentCommand {
        get { return _newReinvestmentCommand; }
    }

    public ICommand DistributionsCommand {
        get { return _distributionsCommand; }
    }

    public ICommand GeneratePayoutsCommand {
        get { return _generatePayoutsCommand; }
    }

    public ICommand ProRataAnnualTaxStatementValuesCommand {
        get { return _proRataAnnualTaxStatementValuesCommand; }
    }

    public ICommand CloseCommand {
        get { return _closeCommand; }
    }

    private void CreateNew() {
        // Needs no selection: a fresh income store goes to the view, and then the session is
        // refreshed.
        var store = Session.GetCashFlows().CreateIncomeStore();
        View.OnTrustDistributionsLoaded(PortfolioManagerState, store);
        Session.GetSession().Refresh();
    }

    private void Edit() {
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedTrustDistributionObjects)) {
            // Looks up the income entry for the single selected item before handing it to the
            // view.
            var source = Session.GetCashFlows().GetIncomeLookup(SelectedTrustDistributionObject);
            View.OnTrustDistributionsUpdated(PortfolioManagerState, source);
            Session.GetSession().Refresh();
        }
    }

    private void NewPayout() {
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedTrustDistributionObjects)) {
            // Passes this view model as the host, together with the selected distribution.
            IncomeViewExtensions.ShowPayouts<ITrustDistributionListener>(this, SelectedTrustDistributionObject);
        }
    }

    private void NewReinvestment() {
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedTrustDistributionObjects)) {
            IncomeViewExtensions.ShowOpenTrades<ITrustDistributionListener>(this, SelectedTrustDistributionObject);
        }
    }

    private void ShowProRataAnnualTaxStatementValues() {
        if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedTrustDistributionObjects)) {
            var session = Session.GetSession().GetSettings();
            // Select is lazy, so each child collection is built only when the view enumerates
            // collections, and the refresh below runs after the view call returns.
            var collections = SelectedTrustDistributionObjects.Select(distribution =>
                session.GetChildCollection<TrustDistributionObject, TrustDistributionObject>(
                    Session.GetCashFlows().Incomes(), distribution));
            View.OnTrustDistributionsSaved(PortfolioManagerState, collections);
            Session.GetSession().Refresh();
        }
    }

    private void Close() {
        // Close only refreshes the view; the session is left untouched.
        View.Refresh();
    }
}

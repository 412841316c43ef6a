/*
 * Backs a list screen of Australian dividend objects. The list comes live from the session's
 * income collection, and a caller-supplied selection list drives the eight commands exposed for
 * binding. Commands that act on one item run EntityValidator.ValidateSingleItem and then use the
 * first selected entry, while commands on many items run ValidateHasItems. Create and edit pass a
 * store or lookup from the session's splits to the view and then refresh the session; payout and
 * reinvestment actions go to IncomeViewExtensions with this view model as host.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public sealed class DividendListViewModel : PortfolioViewModelBase<IAustralianDividendListener>, IEditorHost<IAustralianDividendListener>
{
    /// <summary>
    /// Nothing in this class adds to this list, so every command reads whatever callers of
    /// SelectedAustralianDividendObjects have put into it.
    /// </summary>
    private readonly IList<AustralianDividendObject> selectedObjects;
    private readonly ICommand newCommand;
    private readonly ICommand deleteCommand;
    private readonly ICommand editCommand;
    private readonly ICommand newPayoutCommand;
    private readonly ICommand newReinvestmentCommand;
    private readonly ICommand distributionsCommand;
    private readonly ICommand generatePayoutsCommand;
    private readonly ICommand closeCommand;

    public DividendListViewModel(IAustralianDividendListener view, UserSession context) : base(view, context, false, true)
    {
        selectedObjects = new ResultList<AustralianDividendObject>();
        // The false passed to each RelayCommand is MvvmLight's keepTargetAlive flag, so each
        // command keeps only a weak reference to this instance, which holds the commands in its
        // own fields.
        newCommand = new RelayCommand(CreateNew, false);
        deleteCommand = new RelayCommand(
            delegate
            {
                if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedAustralianDividendObjects))
                {
                    if (EntityValidator.ConfirmItemCount(View.GetDialogService(),
                        SelectedAustralianDividendObjects))
                    {
                        AustralianDividendMapper.CreateDividendQuery(Session.UserObject, Session.GetSplits().Incomes());
                        Session.GetSplits().Incomes()
                            .Add(EnumerableExtensions
                                .ToBufferedList<AustralianDividendObject>(SelectedAustralianDividendObjects));
                        Session.GetSession().Refresh();
                    }
                }
            }, false);
        editCommand = new RelayCommand(Edit, false);
        newPayoutCommand = new RelayCommand(NewPayout, false);
        newReinvestmentCommand = new RelayCommand(NewReinvestment, false);
        // Acts on exactly one selection: it notifies the view with the item's id, then reloads the
        // payout and open-trade collections before raising the paid-out and reinvested change
        // notifications, so bindings to those flags read the reloaded data.
        distributionsCommand = new RelayCommand(
            delegate
            {
                if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedAustralianDividendObjects))
                {
                    View.OnAustralianDividendIdRemoved(PortfolioManagerState,
                        SelectedAustralianDividendObject.TypeSafeAustralianDividendObjectID);
                    SelectedAustralianDividendObject.PayoutObjects.Reload();
                    SelectedAustralianDividendObject.OnIsPayedOutChanged();
                    SelectedAustralianDividendObject.OpenShareTradeObjects.Reload();
                    SelectedAustralianDividendObject.OnIsReinvestedChanged();
                }
            }, false);
        generatePayoutsCommand = new RelayCommand(
            delegate
            {
                if (EntityValidator.ValidateHasItems(View.GetDialogService(), SelectedAustralianDividendObjects))
                {
                    // When TryGetAccount returns false, no payouts are generated and no item is
                    // notified.
                    if (View.TryGetAccount(PortfolioManagerState, Session.GetSession(),
                        out AccountObject AccountObject))
                    {
                        IncomePayoutCollection.GeneratePayouts(Session, AccountObject, SelectedAustralianDividendObjects);
                        // After generation, each selected item raises its paid-out change so that
                        // bindings to that flag read it again.
                        foreach (AustralianDividendObject o in SelectedAustralianDividendObjects)
                        {
                            o.OnIsPayedOutChanged();
                        }
                    }
                }
            }, false);
        closeCommand = new RelayCommand(Close, false);
    }

    /// <summary>
    /// Evaluated on each access rather than cached, so it returns the collection the session's
    /// splits hold at that moment.
    /// </summary>
    public ReadOnlyCustomBindingList<AustralianDividendObject> AustralianDividendObjects =>
        Session.GetSplits().Incomes().DatabaseModelObjectCollection;

    /// <summary>
    /// The first selected item, or null when the selection is empty; the single-item commands
    /// validate before they read it.
    /// </summary>
    public AustralianDividendObject SelectedAustralianDividendObject =>
        SelectedAustralianDividendObjects.FirstOrDefault<AustralianDividendObject>();

    public IList<AustralianDividendObject> SelectedAustralianDividendObjects => selectedObjects;

    public PortfolioViewModelBase<IAustralianDividendListener> This => this;

    public ICommand NewCommand => newCommand;
    public ICommand DeleteCommand => deleteCommand;
    public ICommand EditCommand => editCommand;
    public ICommand NewPayoutCommand => newPayoutCommand;
    public ICommand NewReinvestmentCommand => newReinvestmentCommand;
    public ICommand DistributionsCommand => distributionsCommand;
    public ICommand GeneratePayoutsCommand => generatePayoutsCommand;
    public ICommand CloseCommand => closeCommand;

    private void CreateNew()
    {
        // The view gets a new store from the splits, and the session is refreshed only after the
        // view call returns.
        IObjectSet<AustralianDividendObject> instance = Session.GetSplits().CreateIncomeStore();
        View.OnAustralianDividendsLoaded(PortfolioManagerState, instance);
        Session.GetSession().Refresh();
    }

    private void Edit()
    {
        // Only a single selected item can be edited; the view gets its lookup, and the session is
        // refreshed afterwards.
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedAustralianDividendObjects))
        {
            IModelSource<AustralianDividendObject, AustralianDividendObject> instance =
                Session.GetSplits().GetIncomeLookup(SelectedAustralianDividendObject);
            View.OnAustralianDividendsUpdated(PortfolioManagerState, instance);
            Session.GetSession().Refresh();
        }
    }

    private void NewPayout()
    {
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedAustralianDividendObjects))
        {
            // The extension receives this view model as host along with the single selected item.
            IncomeViewExtensions.ShowPayouts<IAustralianDividendListener>(this, SelectedAustralianDividendObject);
        }
    }

    private void NewReinvestment()
    {
        if (EntityValidator.ValidateSingleItem(View.GetDialogService(), SelectedAustralianDividendObjects))
        {
            // Uses the same single-item guard as NewPayout, but shows open trades instead.
            IncomeViewExtensions.ShowOpenTrades<IAustralianDividendListener>(this, SelectedAustralianDividendObject);
        }
    }

    private void Close()
    {
        // Closing only asks the view to refresh.
        View.Refresh();
    }
}

using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;

using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Editor for one income item's payouts and reinvestments; each action reloads the affected session
/// afterwards so the bound lists stay current.
/// </summary>
public abstract class IncomePayoutEditorBase<T0> : PortfolioViewModelBase<T0> where T0 : IPayoutObserver
{
    private OpenTradeQueries openTradeQueries;
    private IncomePayoutCollection incomePayoutCollection;
    private PayoutObject selectedPayoutObject;
    private OpenTradeBaseObject selectedOpenTradeBaseObject;
    private readonly ICommand newIncomePayoutCommand;
    private readonly ICommand editIncomePayoutCommand;
    private readonly ICommand deleteIncomePayoutCommand;
    private readonly ICommand newIncomeReinvestmentCommand;
    private readonly ICommand editIncomeReinvestmentCommand;
    private readonly ICommand deleteIncomeReinvestmentCommand;
    private readonly ICommand closeCommand;

    public abstract string Title { get; }

    protected IncomePayoutEditorBase(T0 view, UserSession userSession, TypeSafeObjectID<IncomeBaseObject> incomeObjectId) : base(view, userSession, false, true)
    {
        IncomeBaseObject incomeObject;
        // An unknown income id aborts construction with a BusinessException, so no editor exists
        // without its income object.
        if (!Session.TryGetObject<IncomeBaseObject>(incomeObjectId, out incomeObject))
        {
            throw new BusinessException(ResourceStrings.Lookup(-467479454));
        }
        // Trades and payouts each get their own data session, so refreshing one leaves the other
        // untouched.
        openTradeQueries = new OpenTradeQueries(Session.GetSession(), false, Session.UserObject, incomeObject);
        incomePayoutCollection = new IncomePayoutCollection(Session.GetSession(), false, incomeObject);
        newIncomePayoutCommand = new RelayCommand(() =>
        {
            var payouts = incomePayoutCollection.QueryPayouts();
            View.OnPayoutsAdded(PortfolioManagerState, payouts);
            // The refresh comes after the view returns, so the list reflects whatever the view
            // stored.
            incomePayoutCollection.GetDataSession().Refresh();
        });
        editIncomePayoutCommand = new RelayCommand(() =>
        {
            // ValidateEntity gates the action, so nothing reaches the view when the selection
            // fails validation.
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedPayoutObject))
            {
                var payoutView = incomePayoutCollection.CreateSortableView(SelectedPayoutObject);
                View.OnPayoutsRemoved(PortfolioManagerState, payoutView);
                incomePayoutCollection.GetDataSession().Refresh();
            }
        });
        deleteIncomePayoutCommand = new RelayCommand(DeleteIncomePayout);
        newIncomeReinvestmentCommand = new RelayCommand(() =>
        {
            var openTrades = openTradeQueries.CreateOpenTradeQuery();
            View.OnOpenTradesAdded(PortfolioManagerState, openTrades);
            openTradeQueries.GetDataSession().Refresh();
        });
        editIncomeReinvestmentCommand = new RelayCommand(EditIncomeReinvestment);
        deleteIncomeReinvestmentCommand = new RelayCommand(() =>
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedOpenTradeBaseObject))
            {
                // Deletion needs both a valid selection and user confirmation; declining leaves
                // the data unchanged.
                if (EntityValidator.ConfirmAction(View.GetDialogService()))
                {
                    // The cast requires the collection returned by GetAllOpenTrades to implement
                    // IObjectEvents.
                    OpenTradeQueries.CreateLinkedOpenTrade<OpenTradeBaseObject>(Session.UserObject, openTradeQueries.GetAllOpenTrades());
                    openTradeQueries.GetAllOpenTrades().Remove(SelectedOpenTradeBaseObject);
                    openTradeQueries.GetDataSession().Refresh();
                }
            }
        });
        closeCommand = new RelayCommand(Close);
    }

    public ReadOnlyCustomBindingList<PayoutObject> PayoutObjects
    {
        get { return incomePayoutCollection.Payouts().DatabaseModelObjectCollection; }
    }

    public PayoutObject SelectedPayoutObject
    {
        get { return selectedPayoutObject; }
        // The tracker receives the selection from before the assignment, since
        // SelectedPayoutObject is read before SetProperty changes the field.
        set { SetProperty(ref selectedPayoutObject, value, GetSelectedPayoutObjectPropertyName, new PropertyHistoryTracker<PayoutObject>(SelectedPayoutObject)); }
    }

    public ReadOnlyCustomBindingList<OpenTradeBaseObject> OpenTradeBaseObjects
    {
        get { return openTradeQueries.GetAllOpenTrades().DatabaseModelObjectCollection; }
    }

    public OpenTradeBaseObject SelectedOpenTradeBaseObject
    {
        get { return selectedOpenTradeBaseObject; }
        // As with payouts, the holder is built from the previous selection.
        set { SetProperty(ref selectedOpenTradeBaseObject, value, GetSelectedOpenTradeBaseObjectPropertyName, new SelectedObjectHolder<OpenTradeBaseObject>(SelectedOpenTradeBaseObject)); }
    }

    public ICommand NewIncomePayoutCommand
    {
        get { return newIncomePayoutCommand; }
    }

    public ICommand EditIncomePayoutCommand
    {
        get { return editIncomePayoutCommand; }
    }

    public ICommand DeleteIncomePayoutCommand
    {
        get { return deleteIncomePayoutCommand; }
    }

    public ICommand NewIncomeReinvestmentCommand
    {
        get { return newIncomeReinvestmentCommand; }
    }

    public ICommand EditIncomeReinvestmentCommand
    {
        get { return editIncomeReinvestmentCommand; }
    }

    public ICommand DeleteIncomeReinvestmentCommand
    {
        get { return deleteIncomeReinvestmentCommand; }
    }

    public ICommand CloseCommand
    {
        get { return closeCommand; }
    }

    private void DeleteIncomePayout()
    {
        // Validation first, then confirmation; either failing ends the deletion without touching
        // the payouts.
        if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedPayoutObject))
        {
            if (EntityValidator.ConfirmAction(View.GetDialogService()))
            {
                IncomePayoutCollection.CreateUserPayoutSet(Session.UserObject, incomePayoutCollection.Payouts());
                incomePayoutCollection.Payouts().Remove(SelectedPayoutObject);
                incomePayoutCollection.GetDataSession().Refresh();
            }
        }
    }

    private void EditIncomeReinvestment()
    {
        if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedOpenTradeBaseObject))
        {
            // The direct cast throws InvalidCastException when the selected trade is not an
            // OpenShareTradeObject.
            var tradeQuery = openTradeQueries.GetTradeQuery<OpenShareTradeObject>((OpenShareTradeObject)SelectedOpenTradeBaseObject);
            View.OnOpenShareTradesRemoved(PortfolioManagerState, tradeQuery);
            openTradeQueries.GetDataSession().Refresh();
        }
    }

    private void Close()
    {
        // The view's Refresh closes its window; it does not dispose the sessions.
        View.Refresh();
    }

    private string GetSelectedPayoutObjectPropertyName()
    {
        return Get(() => SelectedPayoutObject);
    }

    private string GetSelectedOpenTradeBaseObjectPropertyName()
    {
        return Get(() => SelectedOpenTradeBaseObject);
    }
}

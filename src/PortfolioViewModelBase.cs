/*
 * Base class for view models that keep a view, a user session and a UserDataHolder bound to that
 * session's user id. It also exposes three commands: NewFormula, NewCurrency and NewMarket. Each
 * handler reads a list from a newly built holder, passes it to the matching callback on the view,
 * and then refreshes the same store on the long-lived Session. Derived classes choose how Session
 * is built by picking one of the protected constructors, and they may override any handler.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows.Input;

public abstract class PortfolioViewModelBase<TView> : ViewHolder<TView> where TView : IReferenceDataListener
{
    private readonly UserSession _userSession;
    private readonly UserDataHolder _session;
    private readonly ICommand _newFormulaCommand;
    private readonly ICommand _newCurrencyCommand;
    private readonly ICommand _newMarketCommand;

    /// <summary>
    /// The protected constructors below build the user data holder and chain here. The three
    /// commands are created once here and are never re-created.
    /// </summary>
    private PortfolioViewModelBase(TView view, UserSession userSession, UserDataHolder session) : base(view)
    {
        _userSession = userSession;
        _session = session;
        _newFormulaCommand = new RelayCommand(new Action(OnNewFormula), false);
        _newCurrencyCommand = new RelayCommand(new Action(OnNewCurrency), false);
        _newMarketCommand = new RelayCommand(new Action(OnNewMarket), false);
    }

    /// <summary>
    /// Builds Session over an existing data session and passes the flag through unchanged.
    /// </summary>
    protected PortfolioViewModelBase(TView view, UserSession userSession, IDataSession dataSession, bool option)
        : this(view, userSession, CreateUserData(userSession, dataSession, option))
    {
    }

    /// <summary>
    /// Builds Session from two flags alone, with no data session supplied.
    /// </summary>
    protected PortfolioViewModelBase(TView view, UserSession userSession, bool primaryOption, bool secondaryOption)
        : this(view, userSession, CreateUserData(userSession, primaryOption, secondaryOption))
    {
    }

    public UserSession PortfolioManagerState => _userSession;

    public UserDataHolder Session => _session;

    public ICommand NewFormulaCommand => _newFormulaCommand;

    public ICommand NewCurrencyCommand => _newCurrencyCommand;

    public ICommand NewMarketCommand => _newMarketCommand;

    /// <summary>
    /// Both overloads key the holder to userSession.GetUserId(). A null userSession therefore
    /// throws here, before any constructor body runs.
    /// </summary>
    private static UserDataHolder CreateUserData(UserSession userSession, IDataSession dataSession, bool option)
    {
        return new UserDataHolder(userSession.GetUserId(), dataSession, option);
    }

    private static UserDataHolder CreateUserData(UserSession userSession, bool primaryOption, bool secondaryOption)
    {
        return new UserDataHolder(userSession.GetUserId(), primaryOption, secondaryOption);
    }

    protected virtual void OnNewFormula()
    {
        // The view gets data from this new holder, created with both flags false, and not from
        // Session. Session's formula store is refreshed only after the view has been updated.
        UserDataHolder data = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
        View.OnFormulasLoaded(PortfolioManagerState, data.TransactionScopeContext().GetFormulaStore());
        Session.TransactionScopeContext().Refresh();
    }

    protected virtual void OnNewCurrency()
    {
        // Same order as for formulas: the view gets the currency list from a new holder, and then
        // Session's tag set is refreshed.
        UserDataHolder data = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
        View.OnCurrenciesLoaded(data.GetTags().GetCurrencyList());
        Session.GetTags().Refresh();
    }

    protected virtual void OnNewMarket()
    {
        // Same order for markets: the view gets the list from a new holder, and then Session's
        // market catalog is refreshed.
        UserDataHolder data = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
        View.OnMarketsLoaded(data.GetMarketCatalog().GetAllMarkets());
        Session.GetMarketCatalog().Refresh();
    }
}

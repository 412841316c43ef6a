using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base of the market view models (MarketCurrencySelector): edits one market in the session it was
/// made in, offers the currencies to choose from and lets the user add a currency on the way, as the
/// currency editors do.
/// </summary>
public abstract class MarketObjectEditorBase<T> : ViewHolder<T> where T : ICurrencyObserver
{
    private readonly IDataSession session;
    private readonly CurrencyCatalog currencyCatalog;

    protected MarketObjectEditorBase(T view, IDataSession session, MarketObject marketObject) : base(view)
    {
        this.session = session;
        MarketObject = marketObject;
        currencyCatalog = new CurrencyCatalog(session, false);

        // Saving refreshes the session and closes the view only when the market validates (its
        // name unique among the markets); otherwise the view stays open and shows the errors.
        SaveCommand = new RelayCommand(() =>
        {
            var validator = new MarketObjectValidator(MarketObject, true);
            if (!validator.Errors.HasErrors)
            {
                GetSession().Refresh();
                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
        });

        CancelCommand = new RelayCommand(() => View.Refresh());

        // A new currency is made on a committer of its own (the view opens the new-currency
        // window on the list it is handed); the editor's list is then read again so it offers it.
        NewCurrencyCommand = new RelayCommand(() =>
        {
            var currencies = new CurrencyCatalog(new XpoSessionCommitter(false), false);
            View.OnCurrenciesLoaded(currencies.GetCurrencyList());
            currencyCatalog.Refresh();
        });
    }

    protected IDataSession GetSession() => session;

    public abstract string Title { get; }

    /// <summary>
    /// Whether the market's currency can be chosen; derived editors narrow it by market type.
    /// </summary>
    public virtual bool IsSelectCurrencyObjectEnabled => true;

    public MarketObject MarketObject { get; }

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public ICommand NewCurrencyCommand { get; }

    /// <summary>
    /// The currencies of the editor's session, for the market's currency.
    /// </summary>
    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => currencyCatalog.GetCurrencyList().DatabaseModelObjectCollection;
}

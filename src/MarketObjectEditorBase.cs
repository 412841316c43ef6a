using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Editor of one market (new or existing) in its own data session: the market's currency is chosen
/// from the session's currency list, a new currency can be added on the way, and saving checks the
/// market's rules and that no other market has its name before the session is committed.
/// </summary>
public abstract class MarketObjectEditorBase<T> : ViewHolder<T> where T : ICurrencyObserver
{
    private readonly IDataSession dataSession;
    private readonly MarketObject marketObject;
    private readonly CurrencyCatalog currencyCatalog;
    private readonly ICommand saveCommand, cancelCommand, newCurrencyCommand;

    protected MarketObjectEditorBase(T view, IDataSession dataSession, MarketObject marketObject) : base(view)
    {
        this.dataSession = dataSession;
        this.marketObject = marketObject;
        currencyCatalog = new CurrencyCatalog(dataSession, false);

        // Save commits and closes only when the market validates; otherwise the window stays open
        // showing the errors. The market windows close when their editor refreshes them.
        saveCommand = new RelayCommand(() =>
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

        cancelCommand = new RelayCommand(() => View.Refresh());

        newCurrencyCommand = new RelayCommand(() =>
        {
            // The view gets a list on its own committer to add the currency to; the editor's list
            // is then refreshed so the new currency can be chosen.
            var currencies = new CurrencyCatalog(new XpoSessionCommitter(false), false);
            View.OnCurrenciesLoaded(currencies.GetCurrencyList());
            currencyCatalog.Refresh();
        });
    }

    protected IDataSession GetSession() => dataSession;

    public abstract string Title { get; }

    /// <summary>
    /// Whether the market's currency can be chosen in the window.
    /// </summary>
    public abstract bool IsSelectCurrencyObjectEnabled { get; }

    public MarketObject MarketObject => marketObject;

    public ICommand SaveCommand => saveCommand;

    public ICommand CancelCommand => cancelCommand;

    public ICommand NewCurrencyCommand => newCurrencyCommand;

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => currencyCatalog.GetCurrencyList().DatabaseModelObjectCollection;
}

/*
 * Base for user editor views. It holds the data session and a currency catalog, and exposes save,
 * cancel and new-currency commands for the view to bind. Save validates the subclass's UserObject,
 * then either refreshes the session and closes the view or shows the errors through the view's
 * dialog service. New-currency builds a separate catalog on a fresh XpoSessionCommitter, gives its
 * list to the view and then refreshes the editor's own catalog, which backs CurrencyObjects.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

public abstract class UserEditorBase<T0> : ViewHolder<T0> where T0 : ICurrencyListener
{
    private readonly CurrencyCatalog currencyObjectFunctions;
    private readonly IDataSession    dataSession;
    private readonly ICommand        saveCommand, cancelCommand, newCurrencyCommand;

    protected UserEditorBase(T0 currencyListener, IDataSession dataSession) : base(currencyListener)
    {
        this.dataSession = dataSession;

        currencyObjectFunctions = new CurrencyCatalog(dataSession, false);

        saveCommand = new RelayCommand(() =>
        {
            // Validation runs before any refresh, so an invalid user leaves the view open and the
            // session untouched.
            var validator = new UserObjectValidator(UserObject, true);
            if (!validator.Errors.HasErrors)
            {
                GetSession().Refresh();
                View.Close();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
            }
        });

        cancelCommand = new RelayCommand(() => View.Close());

        newCurrencyCommand = new RelayCommand(() =>
        {
            var currencyObjectModifier = new CurrencyCatalog(new XpoSessionCommitter(false), false);
            View.OnCurrenciesLoaded(currencyObjectModifier.GetCurrencyList());
            // The editor's own catalog is refreshed after the view receives the new list, so
            // CurrencyObjects can pick up the change.
            currencyObjectFunctions.Refresh();
        });
    }

    protected IDataSession GetSession() => dataSession;

    public abstract string Title { get; }

    public abstract UserObject UserObject { get; }

    public ICommand SaveCommand => saveCommand;

    public ICommand CancelCommand => cancelCommand;

    public ICommand NewCurrencyCommand => newCurrencyCommand;

    public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => currencyObjectFunctions.GetCurrencyList().DatabaseModelObjectCollection;
}

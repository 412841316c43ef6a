using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Currency;

namespace Views
{
    /// <summary>
    /// The currencies list the user chooser's currencies command opens (UsersPresenter,
    /// IUserObjectObserver.OnUsersReset). No XAML of the program lays it out: the window holds
    /// CurrencysPresenter as its data context and opens the new and edit currency windows it asks for.
    /// </summary>
    [ViewName("Currencies")]
    public sealed class CurrenciesWindow : LoggedDxWindow, ICurrencyCollectionObserver
    {
        private readonly CurrencysPresenter presenter;

        public CurrenciesWindow()
        {
            presenter = new CurrencysPresenter(this);
            DataContext = GetPresenter();
        }

        public CurrencysPresenter GetPresenter()
        {
            return presenter;
        }

        public void OnCurrenciesAdded(IObjectCollection<CurrencyObject> currencies)
        {
            DialogLauncher.ShowDialogSafely(() => new NewCurrencyWindow(currencies), this);
        }

        public void OnCurrenciesRemoved(IPersistentObjectSet<CurrencyObject> currencies)
        {
            DialogLauncher.ShowDialogSafely(() => new EditCurrencyWindow(currencies), this);
        }
    }
}

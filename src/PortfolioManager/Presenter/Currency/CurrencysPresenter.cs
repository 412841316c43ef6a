/*
 * Shows the currency list from a CurrencyCatalog and offers commands to add, edit and delete
 * currencies through view callbacks. The presenter builds its own XpoSessionCommitter and catalog,
 * so its list and data session are not shared with other presenters through this code. Add and
 * edit open a view dialog and then refresh the catalog's data session. Delete needs a valid
 * selection plus confirmation, removes the currency from the list and refreshes the same session.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.Presenter.Currency
{
    public class CurrencysPresenter : ViewHolder<ICurrencyCollectionObserver>
    {
        private readonly CurrencyCatalog currencyCatalog;
        public CurrencysPresenter(ICurrencyCollectionObserver view) : base(view)
        {

            // The committer and catalog live as long as this presenter, and the list and every
            // command work through this one catalog instance.
            XpoSessionCommitter sessionCommitter = new XpoSessionCommitter(false);
            currencyCatalog = new CurrencyCatalog(sessionCommitter, false);

            NewCurrencyCommand = new RelayCommand(() =>
            {
                var cwBl = currencyCatalog.CreateView();
                View.OnCurrenciesAdded(cwBl);
                // Committing after the view callback returns stores what the add dialog made.
                currencyCatalog.GetDataSession().Refresh();
            });

            EditCurrencyCommand = new RelayCommand(OnEditClick);

            DeleteCurrencyCommand = new RelayCommand(() =>
            {
                // ConfirmAction runs only when the selection passes validation; if either check
                // returns false, nothing is removed or refreshed.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedCurrencyObject)
                    && EntityValidator.ConfirmAction(View.GetMessageDialogService()))
                {
                   currencyCatalog.GetCurrencyList().Remove(SelectedCurrencyObject);
                   currencyCatalog.GetDataSession().Refresh();
                }
            });
        }

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects =>
            currencyCatalog.GetCurrencyList().DatabaseModelObjectCollection;

        private CurrencyObject selectedCurrencyObject;

        public CurrencyObject SelectedCurrencyObject
        {
            get { return selectedCurrencyObject; }
            set { SetProperty(ref selectedCurrencyObject, value, Get(() => SelectedCurrencyObject)); }
        }

        public ICommand NewCurrencyCommand { get; }

        public ICommand EditCurrencyCommand { get; }

        public ICommand DeleteCurrencyCommand { get; }

        private void OnEditClick()
        {
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedCurrencyObject))
            {
                // The view gets the index that CreateCurrencyIndex builds for the selection, not
                // the CurrencyObject itself.
                var cwBl = currencyCatalog.CreateCurrencyIndex(SelectedCurrencyObject);
                View.OnCurrenciesRemoved(cwBl);
                // The commit comes after the edit dialog, so saved edits are stored.
                currencyCatalog.GetDataSession().Refresh();
            }
        }
    }
}

/*
 * Presents the session's currency conversion maps as a bindable read-only list with a selected
 * item, and exposes four relay commands that act on that list. Each command except new reads
 * SelectedCurrencyConversionMapObject and first runs it through EntityValidator with the view's
 * dialog service. Results go back to the view through ICurrencyConversionMapListener callbacks.
 * The new, edit and delete commands end by refreshing the session so that
 * CurrencyConversionMapObjects reflects their changes; the setup command does not refresh. All
 * data access goes through the session's currency conversion maps DAO.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter.CurrencyConversionMap
{
    public class CurrencyConversionMapsPresenter : PortfolioViewModelBase<ICurrencyConversionMapListener>
    {
        /// <summary>
        /// Backing field for the selection, which stays null until the view sets
        /// SelectedCurrencyConversionMapObject.
        /// </summary>
        private PortfolioManager.DatabaseModel.CurrencyConversionMapObject		_SelectedCurrencyConversionMapObject;
        private readonly ICommand _NewCurrencyConversionMapCommand;
        private readonly ICommand _EditCurrencyConversionMapCommand;
        private readonly ICommand _DeleteCurrencyConversionMapCommand;
        private readonly ICommand _SetupParametersCommand;
        

        public CurrencyConversionMapsPresenter(ICurrencyConversionMapListener view, UserSession portfolioManagerState)
            : base(view, portfolioManagerState, false, true)
        {
            _NewCurrencyConversionMapCommand = new RelayCommand(() =>
                 {
                     // The result of CreateCurrencyMapQuery goes straight to the view with no
                     // validation, because this command does not read the selection; the refresh
                     // below runs only after OnCurrencyConversionMapsLoaded returns.
                     var newCurrencyConversionMap = Session.GetCurrencyConversionMapsDao().CreateCurrencyMapQuery();

                     View.OnCurrencyConversionMapsLoaded(PortfolioManagerState, newCurrencyConversionMap);

                     Session.GetSession().Refresh();
                 });


            _EditCurrencyConversionMapCommand = new RelayCommand(EditCurrencyConversionMap);

            _DeleteCurrencyConversionMapCommand = new RelayCommand(() =>
                    {
                        // Because && short-circuits, the confirmation dialog appears only when
                        // validation passes, and nothing is removed if either call returns false.
                        if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCurrencyConversionMapObject) && EntityValidator.ConfirmAction(View.GetDialogService()))
                        {
                            // This call comes before the Remove on the next line; keep that order if
                            // either is changed.
                            CurrencyConversionMapCache.CreateCurrencyMapSession(Session.UserObject, Session.GetCurrencyConversionMapsDao().GetCurrencyMaps());

                            Session.GetCurrencyConversionMapsDao().GetCurrencyMaps().Remove(SelectedCurrencyConversionMapObject);
                            Session.GetSession().Refresh();
                        }
                    });

            _SetupParametersCommand = new RelayCommand(() =>
                {
                    if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCurrencyConversionMapObject))
                        View.OnCurrencyConversionMapIdRemoved(PortfolioManagerState, (TypeSafeObjectID<CurrencyConversionMapObject>)SelectedCurrencyConversionMapObject);
                });
        }

        public ReadOnlyCustomBindingList<PortfolioManager.DatabaseModel.CurrencyConversionMapObject> CurrencyConversionMapObjects
        {
            get
            {
                // Read through the DAO on every get, so bindings see whatever collection the DAO
                // returns at that moment.
                return Session.GetCurrencyConversionMapsDao().GetCurrencyMaps().DatabaseModelObjectCollection;
            }
        }

        public PortfolioManager.DatabaseModel.CurrencyConversionMapObject SelectedCurrencyConversionMapObject
        {
            get { return _SelectedCurrencyConversionMapObject; }
            // C# evaluates arguments before SetProperty runs, so the holder wraps the previous
            // selection, not value; changing from map A to map B passes a holder of A.
            set { SetProperty(ref _SelectedCurrencyConversionMapObject, value, GetSelectedCurrencyConversionMapObjectName, new CurrencyMapHolder<CurrencyConversionMapObject>(SelectedCurrencyConversionMapObject)); }
        }

        public ICommand NewCurrencyConversionMapCommand
        {
            get { return _NewCurrencyConversionMapCommand; }
        }

        public ICommand EditCurrencyConversionMapCommand
        {
            get { return _EditCurrencyConversionMapCommand; }
        }

        public ICommand DeleteCurrencyConversionMapCommand
        {
            get { return _DeleteCurrencyConversionMapCommand; }
        }

        public ICommand SetupParametersCommand
        {
            get { return _SetupParametersCommand; }
        }

        private void EditCurrencyConversionMap()
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCurrencyConversionMapObject))
            {
                // The object returned by CreateCurrencyMapRemover for the selection is handed to
                // OnCurrencyConversionMapsUpdated, and the session is refreshed only after the
                // view returns.
                var uow = Session.GetCurrencyConversionMapsDao().CreateCurrencyMapRemover(SelectedCurrencyConversionMapObject);
                View.OnCurrencyConversionMapsUpdated(PortfolioManagerState, uow);
                Session.GetSession().Refresh();
            }
        }

        private string GetSelectedCurrencyConversionMapObjectName()
        {
            return Get(() => SelectedCurrencyConversionMapObject);
        }

    }
}

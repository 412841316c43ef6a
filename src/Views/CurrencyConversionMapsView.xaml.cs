/*
 * Backs the currency conversion map window. The constructor builds a presenter with this window as
 * its listener and with the given session, then makes that presenter the data context. When the
 * presenter reports that maps were loaded, that maps were updated, or that a map ID was removed,
 * the matching listener method opens an edit, list or object tree dialog through DialogLauncher,
 * with this window as the owner. Through IView, the presenter gets this window's dispatcher, and a
 * refresh request closes the window.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.CurrencyConversionMap;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace Views
{
    /// <inheritdoc />
    /// <summary>
    /// Interaction logic for CurrencyConversionMapsView.xaml
    /// </summary>
    [ViewName("CurrencyConversionMaps")]
    public sealed partial class CurrencyConversionMapsView : TradingDialogs, ICurrencyConversionMapListener, IReferenceDataListener, IView
    {
        private readonly CurrencyConversionMapsPresenter _presenter;

        /// <inheritdoc />
        public CurrencyConversionMapsView(UserSession viewModel)
        {
            // Loads the XAML first so that the named controls exist before the presenter is
            // created with this view.
            InitializeComponent();
            _presenter = new CurrencyConversionMapsPresenter(this, viewModel);
            // Runs after the presenter is assigned, so the XAML bindings resolve against the
            // presenter.
            DataContext = GetPresenter();
        }

        public CurrencyConversionMapsPresenter GetPresenter()
        {
            return _presenter;
        }

        public void ShowEditWindow(UserSession session, IObjectCollection<CurrencyConversionMapObject> maps)
        {
            // The dialog is passed as a factory lambda, so it is constructed inside the
            // ShowDialogSafely call and not before it.
            DialogLauncher.ShowDialogSafely(() => new EditWindow(session, maps), this);
        }

        public void ShowListWindow(UserSession session, IPersistentObjectSet<CurrencyConversionMapObject> maps)
        {
            DialogLauncher.ShowDialogSafely(() => new ListWindow(session, maps), this);
        }

        public void ShowEditWindowById(UserSession session, TypeSafeObjectID<CurrencyConversionMapObject> mapId)
        {
            DialogLauncher.ShowDialogSafely(() => new ObjectTreeWindow(session, mapId), this);
        }

        void ICurrencyConversionMapListener.OnCurrencyConversionMapsLoaded(UserSession session, IObjectCollection<CurrencyConversionMapObject> maps)
        {
            ShowEditWindow(session, maps);
        }

        void ICurrencyConversionMapListener.OnCurrencyConversionMapsUpdated(UserSession session, IPersistentObjectSet<CurrencyConversionMapObject> maps)
        {
            ShowListWindow(session, maps);
        }

        void ICurrencyConversionMapListener.OnCurrencyConversionMapIdRemoved(UserSession session, TypeSafeObjectID<CurrencyConversionMapObject> mapId)
        {
            ShowEditWindowById(session, mapId);
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Refresh()
        {
            // A refresh request closes this window instead of reloading it.
            Close();
        }
    }
}

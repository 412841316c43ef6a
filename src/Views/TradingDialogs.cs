/*
 * Base window for trading dialogs. Each reference-data callback opens a modal editor for the
 * loaded collection, with this window as owner. Its IView implementation exposes the window's
 * dispatcher and treats Refresh as closing the window.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;

namespace Views {
    public abstract class TradingDialogs : LoggedDxWindow, IReferenceDataListener, IView {
        public void OnFormulasLoaded(UserSession session, IObjectCollection<FormulaObject> formulas) {
            // The formula editor also gets the session, while the currency and market windows get
            // only their collection.
            DialogLauncher.ShowDialogSafely(() => new global::FormulaEditorWindow(session, formulas), this);
        }

        public void OnCurrenciesLoaded(IObjectCollection<CurrencyObject> currencies) {
            DialogLauncher.ShowDialogSafely(() => new NewCurrencyWindow(currencies), this);
        }

        public void OnMarketsLoaded(IObjectCollection<MarketObject> markets) {
            DialogLauncher.ShowDialogSafely(() => new NewMarketWindow(markets), this);
        }

        Dispatcher IView.Dispatcher {
            get {
                // Gives IView callers the dispatcher that owns this window, for marshalling work
                // onto its UI thread.
                return this.Dispatcher;
            }
        }

        void IView.Refresh() {
            // Refresh closes this window, as it does in DataFeedsView.
            this.Close();
        }
    }
}

/*
 * Hosts the brokerage formulas dialog. Its presenter is created with this window as the handler
 * and also serves as the binding data context. The presenter calls back through the handler
 * methods, and each one opens a child window owned by this dialog through
 * DialogLauncher.ShowDialogSafely, passing a factory so the window is built inside that call. The
 * two Try methods show a save or open file picker and return the chosen path, or false with a null
 * path when no file is chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.BrokerageFormula;
using PortfolioManager.Util;

namespace Views {

    /// <summary>
    /// Interaction logic for BrokerageFormulasDialog.xaml
    /// </summary>
    [ViewName("BrokerageFormulas")]
    public sealed partial class BrokerageFormulasDialog : TradingDialogs, IBrokerageFormulaHandler, IReferenceDataListener, IView {

        private readonly BrokerageFormulasPresenter presenter;

        public BrokerageFormulasDialog(UserSession session) {
            InitializeComponent();
            // The presenter must be assigned before the next line, because GetPresenter returns
            // this field to become the DataContext.
            presenter = new BrokerageFormulasPresenter(this, session);
            DataContext = GetPresenter();
        }

        public BrokerageFormulasPresenter GetPresenter() {
            return presenter;
        }

        public void OnBrokerageFormulasLoaded(UserSession session, IObjectCollection<BrokerageFormulaObject> formulas) {
            DialogLauncher.ShowDialogSafely(() => new NewBrokerageFormulaWindow(session, formulas), this);
        }

        public void OnBrokerageFormulasUpdated(UserSession session, IPersistentObjectSet<BrokerageFormulaObject> formulas) {
            DialogLauncher.ShowDialogSafely(() => new EditBrokerageFormulaWindow(session, formulas), this);
        }

        public void OnBrokerageFormulaIdRemoved(UserSession session, TypeSafeObjectID<BrokerageFormulaObject> objectId) {
            DialogLauncher.ShowDialogSafely(() => new ObjectTreeWindow(session, objectId), this);
        }

        public void OnBrokerageErrorsReported(Errors errors) {
            DialogLauncher.ShowDialogSafely(() => new ErrorsWindow(errors), this);
        }

        public void OnBrokerageMessagesReported(IEnumerable<ImportedFormula> items) {
            DialogLauncher.ShowDialogSafely(() => new StatusMessagesWindow(items), this);
        }

        public Boolean TryParseBrokerageFormula(String title, String fileName, out String path) {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = title;
            dialog.Filter = ResourceStrings.Lookup(-467534558);
            dialog.FileName = fileName;
            // When the typed file name has no extension, the save picker appends this default one.
            dialog.DefaultExt = ResourceStrings.Lookup(-467436268);

            // ShowDialog returns a nullable bool, so only an explicit true is a confirmed choice;
            // false and null both take the else branch.
            var result = dialog.ShowDialog();
            if (result == true) {
                path = dialog.FileName;
                return true;
            } else {
                // The out parameter must be assigned on every path, so a cancelled picker reports
                // a null path.
                path = null;
                return false;
            }
        }

        public Boolean TryFormatBrokerageFormula(String title, out String path) {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = title;
            // This uses the same filter resource as the save picker, so both pickers offer the
            // same file types.
            dialog.Filter = ResourceStrings.Lookup(-467534558);

            var result = dialog.ShowDialog();
            if (result == true) {
                path = dialog.FileName;
                return true;
            } else {
                path = null;
                return false;
            }
        }

        /// <summary>
        /// Exposes the window's own dispatcher, so callers holding only the view interface can
        /// marshal work onto this dialog's UI thread.
        /// </summary>
        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// Refreshing through the view interface closes this dialog rather than redrawing it.
        /// </summary>
        void IView.Refresh() {
            Close();
        }
    }
}

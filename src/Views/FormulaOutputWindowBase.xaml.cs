/*
 * Base for formula-output windows that answers listener callbacks by opening dialogs through
 * DialogLauncher: a changed formula set opens the formula editor, and an insertion opens the
 * output field picker.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views {

    public abstract partial class FormulaOutputWindowBase : TradingDialogs, IOutputFieldFormulaListener, IReferenceDataListener, IView {

        protected FormulaOutputWindowBase() {
            InitializeComponent();
        }

        public void OnObjectsChanged(UserSession session, IReadOnlyModelCollection<OutputFieldFormulaObject, OutputFieldFormulaObject> formulas) {
            // The editor is built inside the lambda, so its construction happens within
            // ShowDialogSafely and not here.
            DialogLauncher.ShowDialogSafely(() => new EditOutputFieldFormulaWindow(session, formulas), this);
        }

        public void OnObjectsInserted(UserSession session, IObjectCollection<OutputFieldFormulaObject> formulas) {
            DialogLauncher.ShowDialogSafely(() => new OutputFieldPicker(session, formulas), this);
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// Refresh closes this window.
        /// </summary>
        void IView.Refresh() {
            Close();
        }
    }
}

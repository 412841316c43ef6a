/*
 * Code-behind for a formula editor window. It wires a text editor and a variables tree to a view
 * model that each subclass supplies, and opens modal dialogs for its callers. Tree selection is
 * pushed into the view model, and the formula-window members read and write the editor's text,
 * selection, title and parameter names. Each parameter or include callback builds one dialog from
 * the session and collection it receives and shows it with this window passed along. The two Try
 * methods show a picker and report its result through an out parameter only when the dialog was
 * shown and the user confirmed.
 */
namespace Views {
    public abstract partial class FormulaEditorWindow : TradingDialogs, IFormulaWindow, IReferenceDataListener, IView {
        /// <summary>
        /// The selection handler calls this on every change instead of caching the result, so the
        /// subclass must return a ready view model by the time the tree can raise events.
        /// </summary>
        protected abstract IFormulaEditorViewModel GetViewModel();
        protected FormulaEditorWindow() {
            // InitializeComponent creates the XAML-declared controls such as FormulaEditor and
            // VariablesTree, and every member below that touches them relies on it having run
            // first.
            this.InitializeComponent();
        }
        private void OnVariableSelectionChanged(object a, System.Windows.RoutedPropertyChangedEventArgs<object> b) {
            // This is a direct cast, so a selected item that is not a DomainEntryVariable throws
            // InvalidCastException, while a cleared selection passes null through to the view
            // model.
            this.GetViewModel().SelectedDomainEntryVariable = (DomainEntryVariable)this.VariablesTree.SelectedItem;
        }
        private void OnWindowLoaded(object a, System.Windows.RoutedEventArgs b) {
            // Highlighting is applied from the Loaded handler, after the editor control exists in
            // the visual tree.
            ColorizingFormatter.ApplyHighlights(this.FormulaEditor);
        }
        public void SetFormulaTitle(string a) {
            this.FormulaEditor.SetTitle(a);
        }
        public void SetFormulaTags(System.Collections.Generic.IEnumerable<string> a) {
            // The colorizer's name list is replaced as a whole rather than appended to, so the
            // sequence passed in must hold every parameter name wanted afterwards.
            this.FormulaEditor.ParametersDocumentColorizingTransformer.GetParameterNames().ReplaceAll(a);
        }
        public void AddFormulaTag(string a) {
            this.FormulaEditor.Text = a;
        }
        public string GetFormulaTag() {
            return this.FormulaEditor.Text;
        }
        public string GetSelectedText() {
            return this.FormulaEditor.SelectedText;
        }
        public void OnParametersLoaded(UserSession a, IObjectCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            // Each handler from here on passes a factory lambda rather than a built window, so the
            // dialog is constructed inside DialogLauncher, and passes this window as the final
            // argument.
            DialogLauncher.ShowDialogSafely(() => new ParameterSelectionWindow(a, b), this);
        }
        public void OnParametersAdded(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditBoolParameterWindow(a, b), this);
        }
        public void OnParametersModified(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditDateTimeParameterWindow(a, b), this);
        }
        public void OnParametersRemoved(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditStringParameterWindow(a, b), this);
        }
        public void OnParameterFlagsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditIntegerParameterView(a, b), this);
        }
        public void OnParameterDefaultsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditDoubleParameterWindow(a, b), this);
        }
        public void OnParameterTypesChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new DecimalParameterEditor(a, b), this);
        }
        public void OnParameterSourcesChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditAccountParameterWindow(a, b), this);
        }
        public void OnParameterUnitsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditWatchListParameterWindow(a, b), this);
        }
        public void OnParameterRangesChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupParameterWindow(a, b), this);
        }
        public void OnParameterLabelsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupsWindow(a, b), this);
        }
        public void OnParameterValuesChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupUnionParameterWindow(a, b), this);
        }
        public void OnParameterDescriptionsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupUnionsParameterWindow(a, b), this);
        }
        public void OnParameterFormatsChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditCurrencyParameterWindow(a, b), this);
        }
        public void OnParameterVisibilityChanged(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.ParameterBaseObject, PortfolioManager.DatabaseModel.Formula.ParameterBaseObject> b) {
            DialogLauncher.ShowDialogSafely(() => new EditTickerParameterWindow(a, b), this);
        }
        public void OnIncludesLoaded(UserSession a, IObjectCollection<PortfolioManager.DatabaseModel.Formula.IncludeObject> b, System.Collections.Generic.IEnumerable<string> c) {
            // The string sequence is forwarded unchanged to the include dialog along with the
            // session and the include collection.
            DialogLauncher.ShowDialogSafely(() => new IncludeWindow(a, b, c), this);
        }
        public void OnIncludesUpdated(UserSession a, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.Formula.IncludeObject, PortfolioManager.DatabaseModel.Formula.IncludeObject> b, System.Collections.Generic.IEnumerable<string> c) {
            DialogLauncher.ShowDialogSafely(() => new IncludeMapWindow(a, b, c), this);
        }
        public bool TryGetFunctionInfo(out PortfolioManager.Formula.Core.FunctionInfo info) {
            FunctionsWindow dialog;
            // Because && short-circuits, the presenter is read only after TryShowDialog returns
            // true, and the function info is copied out only when Insert is set, so closing
            // without inserting falls through to the false path.
            if (DialogLauncher.TryShowDialog(() => new FunctionsWindow(), out dialog, this) && dialog.GetPresenter().Insert) { info = dialog.GetPresenter().SelectedFunctionInfo; return true; }
            // An out parameter must be assigned on every path, so null is set before returning
            // false.
            info = null;
            return false;
        }
        public bool TryGetTestingDataSet(UserSession a, out PortfolioManager.DatabaseModel.Formula.TestingDataSetObject tdo) {
            SelectTestingDataSetWindow dialog;
            // This picker is judged by the negated CancelClicked flag instead of an Insert flag,
            // so any successful show where cancel was not clicked yields the selected data set,
            // even if that selection is null.
            if (DialogLauncher.TryShowDialog(() => new SelectTestingDataSetWindow(a), out dialog, this) && !dialog.GetPresenter().CancelClicked) { tdo = dialog.GetPresenter().SelectedTestingDataSetObject; return true; }
            tdo = null;
            return false;
        }
        /// <summary>
        /// The explicit interface member hands out this window's own dispatcher. Callers holding
        /// only IView can use it to marshal work onto the UI thread that owns the editor.
        /// </summary>
        System.Windows.Threading.Dispatcher IView.Dispatcher {
            get {
                // Inside this explicit member, this.Dispatcher binds to the Dispatcher property
                // the window inherits from WPF's DispatcherObject, not back to IView.Dispatcher,
                // so the getter does not recurse.
                return this.Dispatcher;
            }
        }
        void IView.Refresh() {
            this.Close();
        }
    }
}

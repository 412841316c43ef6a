/*
 * Window that edits a decimal parameter. After the XAML components load, the constructor builds a
 * descriptor from this window, the session and the parameter collection. That descriptor becomes
 * the data context that the window's bindings read.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

[ViewName("EditDecimalParameter")]
public sealed partial class DecimalParameterEditor : Views.DecimalParameterWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView {
    readonly DecimalParameterDescriptor viewModel;

    public DecimalParameterEditor(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters) {
        InitializeComponent();

        this.viewModel = new DecimalParameterDescriptor(this, session, parameters);
        this.DataContext = this.GetViewModel();
    }

    public DecimalParameterDescriptor GetViewModel() => this.viewModel;

    #region IView Members

    Dispatcher IView.Dispatcher => this.Dispatcher;

    /// <summary>
    /// Refresh through IView closes the window rather than redrawing it.
    /// </summary>
    void IView.Refresh() {
        this.Close();
    }

    #endregion
}

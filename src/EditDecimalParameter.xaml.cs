using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

[ViewName("EditDecimalParameter")]
public sealed partial class DecimalParameterEditor : Views.DecimalParameterWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IViewHost2 {
    readonly DecimalParameterDescriptor viewModel;

    /// <summary>
    /// Window for editing one decimal formula parameter; the view model is built once here and
    /// serves as the data context.
    /// </summary>
    public DecimalParameterEditor(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters) {
        InitializeComponent();

        this.viewModel = new DecimalParameterDescriptor(this, session, parameters);
        this.DataContext = this.GetViewModel();
    }

    public DecimalParameterDescriptor GetViewModel() => this.viewModel;

    #region IViewHost2 Members

    Dispatcher IViewHost2.Dispatcher => this.Dispatcher;

    void IViewHost2.Refresh() {
        // A refresh request from the view model closes the window rather than reloading it.
        this.Close();
    }

    #endregion
}

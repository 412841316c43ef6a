using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;

[ViewName("EditTickerParameter")]
public sealed partial class EditTickerParameterWindow : Views.BaseWindow, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView {
    private readonly TickerParameterTitle parameterViewModel;

    public EditTickerParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters) {
        // The generated components are created before the view model, which is then assigned as
        // data context.
        InitializeComponent();
        this.parameterViewModel = new TickerParameterTitle(this, session, parameters);
        this.DataContext = GetParameterViewModel();
    }

    public TickerParameterTitle GetParameterViewModel() {
        return this.parameterViewModel;
    }

    Dispatcher IView.Dispatcher => this.Dispatcher;

    /// <summary>
    /// Refresh closes the window, matching the alert window's behaviour.
    /// </summary>
    void IView.Refresh() {
        this.Close();
    }
}

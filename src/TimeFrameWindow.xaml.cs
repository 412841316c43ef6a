using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;

/// <summary>
/// Interaction logic for EditDateTimeParameterWindow.xaml.
/// </summary>
[ViewName("EditDateTimeParameter")]
public sealed partial class EditDateTimeParameterWindow : Views.EditDateTimeParameterWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly DateTimeParameterLabel _model;

    /// <summary>
    /// Initializes a new instance of the EditDateTimeParameterWindow class.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parameters"></param>
    public EditDateTimeParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        // Controls are created first so the label model can use this window as its host.
        this.InitializeComponent();
        this._model = new DateTimeParameterLabel(this, session, parameters);
        // Bindings attach only after the model exists, so they never see a null DataContext.
        base.DataContext = this.GetViewModel();
    }

    public DateTimeParameterLabel GetViewModel() => _model;

    Dispatcher IView.Dispatcher => base.Dispatcher;

    /// <summary>
    /// A refresh from the model ends the dialog by closing the window.
    /// </summary>
    void IView.Refresh()
    {
        base.Close();
    }
}

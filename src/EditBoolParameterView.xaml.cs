using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;

/// <summary> A edit bool parameter window. </summary>
[ViewName("EditBoolParameter")]
public sealed partial class EditBoolParameterWindow : Views.EditBoolParameterWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly BoolParameterEditor _viewModel;

    /// <summary> Initializes a new instance of the EditBoolParameterWindow class. </summary>
    /// <param name="session"> The user session. </param>
    /// <param name="parameters"> The parameters to edit. </param>
    public EditBoolParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        // Controls must exist before the editor is built, because the editor receives this window
        // as its host.
        InitializeComponent();
        _viewModel = new BoolParameterEditor(this, session, parameters);
        // DataContext is set last so bindings resolve against a fully built editor.
        DataContext = GetViewModel();
    }

    /// <summary> Gets the view model. </summary>
    /// <returns> The view model. </returns>
    public BoolParameterEditor GetViewModel() => _viewModel;

    Dispatcher IView.Dispatcher => Dispatcher;

    /// <summary>
    /// For this window a refresh request from the editor closes the dialog instead of redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Dialog that edits a double parameter of a formula.
/// </summary>
[ViewName("EditDoubleParameter")]
public sealed class EditDoubleParameterWindow : Views.ParameterViewBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly DoubleParameterTitle viewModel;

    public EditDoubleParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        viewModel = new DoubleParameterTitle(this, session, parameters);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public DoubleParameterTitle GetViewModel()
    {
        return viewModel;
    }

    Dispatcher IView.Dispatcher => Dispatcher;

    /// <summary>
    /// A refresh request from the view model (save or cancel) closes this window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

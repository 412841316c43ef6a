using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Dialog that makes a new integer parameter of a formula.
/// </summary>
[ViewName("NewIntegerParameter")]
public sealed class ParameterWindowF : Views.ParameterViewBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly IntegerParameterDescriptor viewModel;

    public ParameterWindowF(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        viewModel = new IntegerParameterDescriptor(this, session, parameters);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public IntegerParameterDescriptor GetViewModel()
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

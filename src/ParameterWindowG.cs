using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Dialog that makes a new date/time parameter of a formula.
/// </summary>
[ViewName("NewDateTimeParameter")]
public sealed class ParameterWindowG : Views.ParameterViewBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly DateTimeParameterDescriptor viewModel;

    public ParameterWindowG(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        viewModel = new DateTimeParameterDescriptor(this, session, parameters);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public DateTimeParameterDescriptor GetViewModel()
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

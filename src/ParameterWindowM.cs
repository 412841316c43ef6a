using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Dialog that makes a new currency parameter of a formula.
/// </summary>
[ViewName("NewCurrencyParameter")]
public sealed class ParameterWindowM : Views.ParameterViewBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly CurrencyParameterDescriptor viewModel;

    public ParameterWindowM(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        viewModel = new CurrencyParameterDescriptor(this, session, parameters);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public CurrencyParameterDescriptor GetViewModel()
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

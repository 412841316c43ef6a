using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Dialog that edits a trade groups parameter of a formula.
/// </summary>
[ViewName("EditTradeGroupsParameter")]
public sealed class EditTradeGroupsWindow : Views.ParameterViewBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly TradeGroupsParameterTitle viewModel;

    public EditTradeGroupsWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        viewModel = new TradeGroupsParameterTitle(this, session, parameters);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public TradeGroupsParameterTitle GetViewModel()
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

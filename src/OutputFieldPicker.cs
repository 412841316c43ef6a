/*
 * Dialog window for picking an output field formula. Its editor view model receives this window
 * and the formula collection, and is set as the DataContext.
 */
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;
using Views;

[ViewName("NewOutputFieldFormula")]
public sealed class OutputFieldPicker : ViewWindow, IViewElement, IDialogView, IReferenceDataListener, IView
{
    private readonly OutputFieldFormulaEditor _viewModel;

    public OutputFieldPicker(UserSession portfolio, IObjectCollection<OutputFieldFormulaObject> outputFieldFormulaObjects)
    {
        _viewModel = new OutputFieldFormulaEditor(this, portfolio, outputFieldFormulaObjects);
        DataContext = GetDataContext();
    }

    public OutputFieldFormulaEditor GetDataContext()
    {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get
        {
            return Dispatcher;
        }
    }

    /// <summary>
    /// A refresh request made through IView closes the window rather than redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

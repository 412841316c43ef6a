/*
 * Window for editing an output field formula. It builds its view model with itself as the view and
 * binds that model as its data context. Refreshing the view closes the window.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

[ViewName("EditOutputFieldFormula")]
public sealed class EditOutputFieldFormulaWindow : Views.OutputFieldFormulaWindow, IEditorView, IWindowView, IReferenceDataListener, IView
{
    private readonly EditOutputFieldFormulaViewModel viewModel;

    public EditOutputFieldFormulaWindow(UserSession session, IReadOnlyModelCollection<OutputFieldFormulaObject, OutputFieldFormulaObject> formulas)
    {
        viewModel = new EditOutputFieldFormulaViewModel(this, session, formulas);
        DataContext = GetViewModel();
    }

    public EditOutputFieldFormulaViewModel GetViewModel()
    {
        return viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        // Exposes the window's own WPF dispatcher through the view interface.
        get { return Dispatcher; }
    }

    void IView.Refresh()
    {
        // A refresh request closes the window instead of redrawing it.
        Close();
    }
}

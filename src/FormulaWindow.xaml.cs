/*
 * A window that builds its own FormulaEditorPage view model from the session and formula
 * collection, binds it as DataContext, and returns that same instance both directly and as the
 * base class's view model.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

[ViewName("NewFormula")]
public sealed partial class FormulaEditorWindow : Views.FormulaEditorWindow, IWindowPart, IFormulaWindow,
    IReferenceDataListener, IView
{
    private readonly FormulaEditorPage _vm;

    public FormulaEditorWindow(UserSession session, IObjectCollection<FormulaObject> collection)
    {
        InitializeComponent();
        _vm = new FormulaEditorPage(this, session, collection);
        DataContext = GetViewModel3();
    }

    public FormulaEditorPage GetViewModel3()
    {
        return _vm;
    }

    protected override IFormulaEditorViewModel GetViewModel()
    {
        return GetViewModel3();
    }

    Dispatcher IView.Dispatcher => base.Dispatcher;

    void IView.Refresh()
    {
        // Refreshing through IView closes the window.
        Close();
    }
}

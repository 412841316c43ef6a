using System.Windows.Threading;

using PortfolioManager.DatabaseModel.Formula;

using Views;

/// <summary>
/// Window that has object editor inside.
/// </summary>
[ViewName("EditFormula")]
public sealed partial class FormulaEditWindow : Views.FormulaEditorWindow, IFormulaEditWindow, IFormulaWindow, IReferenceDataListener, IView
{
    private readonly FormulaObjectPanel _editFormulaViewModel;

    public FormulaEditWindow(UserSession session, IPersistentObjectSet<FormulaObject> operation)
    {
        // Must run before the view model is built, which is handed this window.
        InitializeComponent();

        _editFormulaViewModel = new FormulaObjectPanel(this, session, operation);

        // Set DataContext to the view model, so XAML can use bindings.
        DataContext = GetViewModel2();
    }

    public FormulaObjectPanel GetViewModel2() => _editFormulaViewModel;

    protected override IFormulaEditorViewModel GetViewModel() => GetViewModel2();

    /// <summary>
    /// Satisfies the interface with the window's own dispatcher.
    /// </summary>
    Dispatcher IView.Dispatcher => Dispatcher;

    /// <summary>
    /// When the view model asks to refresh, as after save or cancel, the window closes.
    /// </summary>
    void IView.Refresh() => Close();
}

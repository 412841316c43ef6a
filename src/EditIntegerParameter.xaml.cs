/*
 * Code-behind for an integer-parameter editing view. The constructor creates an
 * IntegerParameterTitle model from this view, the user session and the owning parameter
 * collection, then binds that model as DataContext. IView.Refresh closes the view.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;
using Views;

[ViewName("EditIntegerParameter")]
public sealed partial class EditIntegerParameterView : SummaryPageBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly IntegerParameterTitle _model;

    public EditIntegerParameterView(UserSession userSession, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> owner)
    {
        InitializeComponent();
        _model = new IntegerParameterTitle(this, userSession, owner);
        DataContext = GetViewModel();
    }

    public IntegerParameterTitle GetViewModel()
    {
        return _model;
    }

    Dispatcher IView.Dispatcher => Dispatcher;
    void IView.Refresh() => Close();
}

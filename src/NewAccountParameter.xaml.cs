/*
 * Code-behind for a view that creates an account parameter. The constructor builds an
 * AccountParameterView model from this view, the user session and the owning collection, then
 * binds it as DataContext. IView.Refresh closes the window.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;
using Views;

[ViewName("NewAccountParameter")]
public sealed partial class NewAccountParameterView : DetailPageBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly AccountParameterView _model;

    public NewAccountParameterView(UserSession userSession, IObjectCollection<ParameterBaseObject> owner)
    {
        InitializeComponent();
        _model = new AccountParameterView(this, userSession, owner);
        DataContext = GetViewModel();
    }

    public AccountParameterView GetViewModel()
    {
        return _model;
    }

    Dispatcher IView.Dispatcher => Dispatcher;
    void IView.Refresh() => Close();
}

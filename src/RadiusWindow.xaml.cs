/*
 * Hosts a window for creating a double parameter: the constructor builds a
 * DoubleParameterDescriptor with the window as its host and makes it the data context. Through
 * IView, a refresh request closes the window rather than redrawing it.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;

/// <summary>
/// Interaction logic for NewDoubleParameterWindow.xaml.
/// </summary>
[ViewName("NewDoubleParameter")]
public sealed partial class NewDoubleParameterWindow : Views.NewDoubleParameterWindowBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly DoubleParameterDescriptor _model;

    public NewDoubleParameterWindow(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        this.InitializeComponent();
        this._model = new DoubleParameterDescriptor(this, session, parameters);
        base.DataContext = this.GetViewModel();
    }

    public DoubleParameterDescriptor GetViewModel() => _model;

    Dispatcher IView.Dispatcher => base.Dispatcher;

    void IView.Refresh()
    {
        base.Close();
    }
}

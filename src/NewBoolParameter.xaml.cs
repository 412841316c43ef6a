/*
 * Window for creating a boolean parameter. After its XAML components load, it builds a
 * NewBoolParameterViewModel from itself, the user session and the parameter collection, and binds
 * to it as its data context. Through IView it hands out its own dispatcher, and a refresh request
 * closes the window.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.ViewModel;
using System.Windows;
using System.Windows.Threading;
using Views;

[ViewName("NewBoolParameter")]
public sealed partial class NewBoolParameterWindow : ParameterDialogBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView {

    private readonly NewBoolParameterViewModel _viewModel;

    public NewBoolParameterWindow(UserSession session, IObjectCollection<ParameterBaseObject> col)
    {
        InitializeComponent();
        _viewModel = new NewBoolParameterViewModel(this, session, col);

        this.DataContext = GetViewModel();
    }

    public NewBoolParameterViewModel GetViewModel() {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher {
        get { return this.Dispatcher; }
    }

    void IView.Refresh() {
        this.Close();
    }
}

using System.Windows;

using PortfolioManager.DatabaseModel.Formula;

[ViewName("NewTradeGroupsParameter")]
public sealed partial class NewTradeGroupsParameterWindow :
    Views.TradingDialogs, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly TradeGroupsParameterDescriptor viewModel;

    public NewTradeGroupsParameterWindow(
        UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        this.InitializeComponent();
        // The view model must exist before DataContext is set, so bindings resolve against it on
        // first load.
        this.viewModel = new TradeGroupsParameterDescriptor(this, session, parameters);
        this.DataContext = this.GetViewModel();
    }

    public TradeGroupsParameterDescriptor GetViewModel()
    {
        return this.viewModel;
    }

    System.Windows.Threading.Dispatcher IView.Dispatcher => this.Dispatcher;

    /// <summary>
    /// For this dialog a refresh request closes the window, which ends editing.
    /// </summary>
    void IView.Refresh()
    {
        this.Close();
    }
}

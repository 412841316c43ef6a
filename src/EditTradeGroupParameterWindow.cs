/*
 * Window for editing trade-group parameters. The constructor loads the XAML and builds a
 * TradeGroupViewModel that is given the window itself as host, along with the session and the
 * parameter collection. It then binds that model as DataContext. Through IView the model reaches
 * the window's dispatcher, and a Refresh request closes the window.
 */
using PortfolioManager.DatabaseModel.Formula;
using System.Windows.Threading;

#pragma warning disable

/// <summary>
/// Interaction logic for EditTradeGroupParameterWindow.xaml
/// </summary>
[ViewName("EditTradeGroupParameter")]
public sealed partial class EditTradeGroupParameterWindow : Views.WindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly TradeGroupViewModel editTradingGroupParameterWindowViewModel;

    public EditTradeGroupParameterWindow(UserSession userSession, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        InitializeComponent();
        editTradingGroupParameterWindowViewModel = new TradeGroupViewModel(this, userSession, parameters);
        base.DataContext = GetViewModel();
    }

    public TradeGroupViewModel GetViewModel()
    {
        return editTradingGroupParameterWindowViewModel;
    }

    #region IView implementation

    Dispatcher IView.Dispatcher
    {
        get { return this.Dispatcher; }
    }

    #endregion

    void IView.Refresh()
    {
        Close();
    }
}

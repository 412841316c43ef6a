/*
 * Parameter editor window that loads its XAML and creates a trade group unions view model from
 * this window, the session and the parameter collection. It binds that view model as the data
 * context. Its IView members hand out the window's dispatcher and close the window on refresh.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

/// <summary>
/// Interaction logic for NewTradeGroupUnionsParameter.xaml
/// </summary>
[ViewName("NewTradeGroupUnionsParameter")]
public sealed partial class NewTradeGroupUnionsWindow : ComponentViewBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly TradeGroupUnionsReport _actionBusinessObject;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="userSession"></param>
    /// <param name="parameters"></param>
    public NewTradeGroupUnionsWindow(UserSession userSession, IObjectCollection<ParameterBaseObject> parameters)
    {
        // Runs first, so the XAML elements exist before the view model is created and bound.
        InitializeComponent();

        _actionBusinessObject =
            new TradeGroupUnionsReport(this, userSession,
                parameters);
        DataContext = GetViewModel();
    }

    /// <summary>
    /// <see cref="TradeGroupUnionsReport"/>
    /// </summary>
    public TradeGroupUnionsReport GetViewModel()
    {
        return _actionBusinessObject;
    }

    Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    void IView.Refresh()
    {
        Close();            
    }
}

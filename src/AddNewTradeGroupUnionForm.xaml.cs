/*
 * Dialog window that builds its TradeGroupUnionViewModel from the user session and the trade group
 * union collection, binds it as DataContext, and exposes its own Dispatcher to that view model
 * through IView.
 */
using System.Windows.Threading;

using PortfolioManager.DatabaseModel;
using Views;

[ViewName("NewTradeGroupUnion")]
public sealed partial class TradeGroupUnionWindow : DialogWindowBase, IViewContract, IDatabaseObject, IReferenceDataListener, IView
{
    private readonly TradeGroupUnionViewModel tradeGroupUnionViewModel;

    public TradeGroupUnionWindow(UserSession userSession, IObjectCollection<TradeGroupUnionObject> tradeGroupUnionObjects)
    {
        InitializeComponent();
        // The window passes itself as the host, so the view model can reach it through IView.
        tradeGroupUnionViewModel = new TradeGroupUnionViewModel(this, userSession, tradeGroupUnionObjects);
        DataContext = GetViewModel();

    }

    public TradeGroupUnionViewModel GetViewModel()
    {
        return tradeGroupUnionViewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    /// <summary>
    /// A refresh request through IView ends the dialog by closing it rather than reloading its
    /// content.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

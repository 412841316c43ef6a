/*
 * Window view for editing a trade group: the constructor builds a TradeGroupPage from the session
 * and object set, passing the window itself, and makes that page the data context. Through IView
 * it exposes its own Dispatcher, and IView.Refresh closes the window.
 */
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

[ViewName("EditTradeGroup")]
public sealed class EditTradeGroupWindow : Views.TradeGroupWindowBase, IWindowView, IComponentHost, IReferenceDataListener, IView
{
    #region Field(s)

    private readonly TradeGroupPage _tradeGroupViewModel;

    #endregion Field(s)

    public EditTradeGroupWindow(UserSession session, IPersistentObjectSet<TradeGroupObject> tradeGroupObject)
    {
        this._tradeGroupViewModel = new TradeGroupPage(this, session, tradeGroupObject);
        this.DataContext = ViewModel();
    }

    public TradeGroupPage ViewModel()
    {
        return this._tradeGroupViewModel;
    }

    #region IView Member(s)

    Dispatcher IView.Dispatcher
    {
        get { return this.Dispatcher; }
    }

    void IView.Refresh()
    {
        this.Close();
    }

    #endregion IView Member(s)
}

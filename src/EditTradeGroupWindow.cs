using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

/// <summary>
/// Window that hosts the trade group edit page; the page is its data context.
/// </summary>
[ViewName("EditTradeGroup")]
public sealed class EditTradeGroupWindow : Views.TradeGroupWindowBase, IWindowView, IComponentHost, IReferenceDataListener, IViewHost2
{
    #region Field(s)

    private readonly TradeGroupPage _tradeGroupViewModel;

    #endregion Field(s)

    public EditTradeGroupWindow(UserSession session, IPersistentObjectSet<TradeGroupObject> tradeGroupObject)
    {
        // The window is passed in so the page can reach it as its view host.
        this._tradeGroupViewModel = new TradeGroupPage(this, session, tradeGroupObject);
        this.DataContext = ViewModel();
    }

    public TradeGroupPage ViewModel()
    {
        return this._tradeGroupViewModel;
    }

    #region IViewHost2 Member(s)

    Dispatcher IViewHost2.Dispatcher
    {
        get { return this.Dispatcher; }
    }

    /// <summary>
    /// Refreshing this host closes the window, so save or cancel refreshes end the dialog.
    /// </summary>
    void IViewHost2.Refresh()
    {
        this.Close();
    }

    #endregion IViewHost2 Member(s)
}

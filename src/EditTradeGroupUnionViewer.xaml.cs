/*
 * Hosts the trade group union editor in a window. The constructor loads the XAML, builds the
 * selection panel with this window as its host, and then binds the panel as the data context. The
 * window also acts as the panel's IView, and a refresh request closes it.
 */
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

[ViewName("EditTradeGroupUnion")]
public sealed partial class EditTradeGroupUnionWindow : Views.EditorWindowBase, TradeGroupModel, IDatabaseObject, IReferenceDataListener, IView
{
    private readonly TradeGroupSelectionPanel editTradeGroupUnion;

    public EditTradeGroupUnionWindow(
        UserSession userSession,
        IPersistentObjectSet<TradeGroupUnionObject> tradeGroupUnionObjects)
    {
        // The XAML must load before the data context is set, so the bindings attach to elements
        // that already exist.
        this.InitializeComponent();

        this.editTradeGroupUnion = new TradeGroupSelectionPanel(this, userSession, tradeGroupUnionObjects);

        this.DataContext = this.ViewModel();
    }

    public TradeGroupSelectionPanel ViewModel()
    {
        return this.editTradeGroupUnion;
    }

    Dispatcher IView.Dispatcher => this.Dispatcher;

    void IView.Refresh()
    {
        // Refresh closes the window rather than redrawing it.
        this.Close();
    }
}

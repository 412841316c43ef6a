/*
 * Hosts a trading-note text editor window whose data context is a TradingNoteView built over the
 * window, the session and the note collection, and exposes that model, a dialog service and its
 * dispatcher.
 */
using PortfolioManager.DatabaseModel.TradingNote;


using System.Windows;

[ViewName("NewTradingNote")]
public sealed class NewTradingNoteWindow : Views.TextEditorWindowBase, IEditable, INamedItem, IReferenceDataListener, IView
{
    private readonly TradingNoteView m_EditTradingNoteWindowModel;

    public NewTradingNoteWindow(UserSession session, IObjectCollection<TradingNoteObject> list)
    {
        m_EditTradingNoteWindowModel = new TradingNoteView(this, session, list);
        DataContext = GetTradingNoteViewModel();
    }

    public TradingNoteView GetTradingNoteViewModel()
    {
        return m_EditTradingNoteWindowModel;
    }

    public IMessageDialogService GetOwnerWindow()
    {
        return GetDialogService();
    }

    System.Windows.Threading.Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    /// <summary>
    /// A refresh through IView closes the window rather than redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

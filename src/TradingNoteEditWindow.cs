using System.Windows;
using PortfolioManager.DatabaseModel.TradingNote;

/// <summary>
/// Edits one trading note of a trade: the note's text in the text editor, saved or cancelled
/// through the note view model. The trade windows open it from their notes list.
/// </summary>
[ViewName("EditTradingNote")]
public sealed class TradingNoteEditWindow : Views.TextEditorWindowBase, IEntityNotifier, IEditable, INamedItem, IReferenceDataListener, IView
{
    private readonly TradingNoteViewModel viewModel;

    public TradingNoteEditWindow(UserSession session, IPersistentObjectSet<TradingNoteObject> tradingNote)
    {
        viewModel = new TradingNoteViewModel(this, session, tradingNote);
        DataContext = GetTradingNoteViewModel();
    }

    public TradingNoteViewModel GetTradingNoteViewModel()
    {
        return viewModel;
    }

    public IMessageDialogService GetOwnerWindow()
    {
        return GetDialogService();
    }

    /// <summary>
    /// The view model pushes the stored note text here once, when it is built.
    /// </summary>
    public void NotifyName(string name)
    {
        editor.Text = name;
    }
}

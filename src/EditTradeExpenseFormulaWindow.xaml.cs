/*
 * Window code that builds its view model from this window, the session and the trade expense
 * formula collection, and sets it as the data context. Through IView it exposes its dispatcher,
 * and a refresh request closes the window instead of redrawing it.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

[ViewName("EditTradeExpenseFormula")]
public sealed class EditTradeExpenseWindow : ITradeExpenseWindowContract, ITradeExpenseEditor, IFormulaEditorView, IReferenceDataListener, IView
{
    private readonly EditTradeExpenseFormulaWindowActionBusinessObject _actionBusinessObject;

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="userSession"></param>
    /// <param name="tradeExpenseFormulas"></param>
    public EditTradeExpenseWindow(UserSession userSession, IReadOnlyModelCollection<TradeExpenseFormulaObject, TradeExpenseFormulaObject> tradeExpenseFormulas)
    {
        _actionBusinessObject =
             new EditTradeExpenseFormulaWindowActionBusinessObject(this,
                 userSession, tradeExpenseFormulas);
        // Bindings target the same instance that GetViewModel returns, so both see one state.
        DataContext = GetViewModel();
    }

    /// <summary>
    /// <see cref="EditTradeExpenseFormulaWindowActionBusinessObject"/>
    /// </summary>
    public EditTradeExpenseFormulaWindowActionBusinessObject GetViewModel()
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

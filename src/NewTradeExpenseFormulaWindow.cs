/*
 * Window for a new trade expense formula. The constructor builds a TradeExpenseFormulaViewModel
 * over this window, the session and the object collection, then sets that view model as the data
 * context. Through IView, the window exposes its dispatcher, and a Refresh call closes the window.
 */
using System.Windows.Threading;

using PortfolioManager.DatabaseModel;
using Views;

[ViewName("NewTradeExpenseFormula")]
public sealed class NewTradeExpenseFormulaWindow : ITradeExpenseWindowContract,
    IElementChildFormWindow, IFormulaEditorWindow, IReferenceDataListener, IView
{
    private readonly TradeExpenseFormulaViewModel _viewModelBackingField;

    public TradeExpenseFormulaViewModel GetViewModel()
    {
        return this._viewModelBackingField;
    }

    public NewTradeExpenseFormulaWindow(UserSession session, IObjectCollection<TradeExpenseFormulaObject> objectCollection)
    {
        this._viewModelBackingField = new TradeExpenseFormulaViewModel(this, session, objectCollection);
        this.DataContext = GetViewModel();
    }

    #region Implementation of IView

    Dispatcher IView.Dispatcher
    {
        get
        {
            return Dispatcher;
        }
    }

    void IView.Refresh()
    {
        Close();
    }

    #endregion
}

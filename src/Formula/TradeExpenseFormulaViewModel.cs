using PortfolioManager.DatabaseModel;

/// <summary>
/// Makes a new trade expense formula in the collection.
/// </summary>
public sealed class TradeExpenseFormulaViewModel : TradeExpenseEditor<IFormulaEditorWindow>
{
    public TradeExpenseFormulaViewModel(IFormulaEditorWindow view, UserSession session, IObjectCollection<TradeExpenseFormulaObject> tradeExpenseFormulas)
        : base(view, session, tradeExpenseFormulas.GetSession(), tradeExpenseFormulas.DatabaseModelObjectCollection, tradeExpenseFormulas.GetByKeys<TradeExpenseFormulaObject>(new object[0]))
    {
    }

    public override string Title => "New Trade Expense Formula";
}

using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits the trade expense formula the collection holds as its current object; the others of the
/// collection are what its name and order are checked against.
/// </summary>
public sealed class EditTradeExpenseFormulaWindowActionBusinessObject : TradeExpenseEditor<IFormulaEditorView>
{
    public EditTradeExpenseFormulaWindowActionBusinessObject(IFormulaEditorView view, UserSession session, IReadOnlyModelCollection<TradeExpenseFormulaObject, TradeExpenseFormulaObject> tradeExpenseFormulas)
        : base(view, session, tradeExpenseFormulas.GetSession(), tradeExpenseFormulas.GetModels(), tradeExpenseFormulas.Current())
    {
    }

    public override string Title => "Edit Trade Expense Formula";
}

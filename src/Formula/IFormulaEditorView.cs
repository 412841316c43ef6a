/// <summary>
/// The window that edits an existing trade expense formula
/// (EditTradeExpenseFormulaWindowActionBusinessObject's view).
/// </summary>
public interface IFormulaEditorView : EditableEntityBase
{
}

/// <summary>
/// The window that makes a new trade expense formula (TradeExpenseFormulaViewModel's view).
/// </summary>
public interface IFormulaEditorWindow : EditableEntityBase
{
}

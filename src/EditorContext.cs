/// <summary>
/// Host of the brokerage formula editor: opens the trade expense formula dialogs, is closed after
/// save or cancel and owns the validation error dialogs.
/// </summary>
public interface EditorContext : IExpenseFormulaObserver
{
    void Close();
}

/// <summary>
/// The edit-trade-expense-formula window.
/// </summary>
public interface ITradeExpenseEditor : IReferenceDataListener
{
}

/*
 * Hands a date-filter base the user's booked trade expenses, each turned into a business-model
 * object through the state's cache; filtering and conversion run only when the sequence is
 * enumerated.
 */
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;
using System.Linq;
using DevExpress.Data.Filtering;
using PortfolioManager;
using PortfolioManager.Aggregation;
using PortfolioManager.BusinessModel;

public sealed class TradeExpenseProvider : TradeExpenseDateFilter
{
  /// <summary>
  /// A static helper is used because the base-constructor argument can't call instance members.
  /// </summary>
  public TradeExpenseProvider(IBusinessModelState state) : base(state, GetAllTradeExpenses(state))
  {
  }

  private static IEnumerable<TradeExpense> GetAllTradeExpenses(IBusinessModelState state)
  {
    // The user's booked (not pending) expenses, as the income lists read their incomes.
    return from o in state.Session.GetGoals().TradeExpensesSession.DatabaseModelObjectCollection
           where !o.IsPending && state.DataRange.IsDateAllowed(o.TransactionDateTime)
           select state.BusinessModelCache.GetTradeExpense(state, o);
  }
}

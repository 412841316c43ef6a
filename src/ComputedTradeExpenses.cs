using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public sealed class ComputedTradeExpenses : AssociatedTradeExpensesBaseList
{
    static IEnumerable<ComputedSellTradeExpense> GetComputedSellTradeExpensesFromBrokerageFormula(IBusinessModelState businessModelState, TradeBase tradeBase, BrokerageFormulaObject brokerageFormula, Expression<System.Func<TradeBase, Money>> expression) =>
        brokerageFormula.TradeExpenseFormulaObjects.Select(x => new ComputedSellTradeExpense(businessModelState, tradeBase, x, expression));
}

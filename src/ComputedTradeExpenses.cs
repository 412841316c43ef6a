using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public sealed class ComputedTradeExpenses : AssociatedTradeExpensesBaseList
{
    /// <summary>
    /// One computed expense per formula of the brokerage, priced at the sell price the expression
    /// picks; totals are in the currencies of the trade's selected sell conversion rate.
    /// </summary>
    public ComputedTradeExpenses(IBusinessModelState businessModelState, TradeBase tradeBase, BrokerageFormulaObject brokerageFormula, Expression<System.Func<TradeBase, Money>> expression)
        : base(businessModelState, GetComputedSellTradeExpensesFromBrokerageFormula(businessModelState, tradeBase, brokerageFormula, expression).Cast<ITradeExpense>().ToList(),
               tradeBase.SelectedSellCurrencyConversionRate.BaseCurrency, tradeBase.SelectedSellCurrencyConversionRate.QuoteCurrency)
    {
    }

    static IEnumerable<ComputedSellTradeExpense> GetComputedSellTradeExpensesFromBrokerageFormula(IBusinessModelState businessModelState, TradeBase tradeBase, BrokerageFormulaObject brokerageFormula, Expression<System.Func<TradeBase, Money>> expression) =>
        brokerageFormula.TradeExpenseFormulaObjects.Select(x => new ComputedSellTradeExpense(businessModelState, tradeBase, x, expression));
}

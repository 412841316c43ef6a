using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// The expenses of one side (buy or sell) of a trade, with their totals in the trade and the
    /// account currency. When only part of a position is held in this trade, each expense is scaled
    /// down by the adjustment ratio: a 10 brokerage on a buy of 100 shares, half of which were
    /// sold, counts 5 against each half.
    /// </summary>
    public sealed class TradeExpenseList : AssociatedTradeExpensesBaseList
    {
        /// <summary>
        /// No expenses: an open trade's sell side before it is sold.
        /// </summary>
        public TradeExpenseList(IBusinessModelState businessModelState, Currency tradeCurrency, Currency accountCurrency)
            : base(businessModelState, Enumerable.Empty<ITradeExpense>(), tradeCurrency, accountCurrency)
        {
        }

        public TradeExpenseList(IBusinessModelState businessModelState, Currency tradeCurrency, Currency accountCurrency, IEnumerable<TradeExpenseObject> tradeExpenseObjects, decimal adjustmentRatio)
            : base(businessModelState, GetTradeExpenses(businessModelState, tradeExpenseObjects, adjustmentRatio), tradeCurrency, accountCurrency)
        {
        }

        private bool _filtersEnabled = true;

        /// <summary>
        /// With filtering switched off, date filters are not added, so the next ApplyFilters keeps
        /// every expense.
        /// </summary>
        public void SetFiltersEnabled(bool enabled)
        {
            _filtersEnabled = enabled;
        }

        /// <summary>
        /// Keeps, on the next ApplyFilters, only the expenses on or before the given date.
        /// </summary>
        public void SetFilterEndDate(System.DateTime endDate)
        {
            if (_filtersEnabled)
            {
                FilterByTransactionDateBefore(endDate);
            }
        }

        /// <summary>
        /// An unscaled expense is the cached business model of its object; a scaled one is a new
        /// expense of its own, since its amount differs from the stored one. Materialised once,
        /// as the base enumerates the expenses twice.
        /// </summary>
        private static IEnumerable<ITradeExpense> GetTradeExpenses(IBusinessModelState businessModelState, IEnumerable<TradeExpenseObject> tradeExpenseObjects, decimal adjustmentRatio)
        {
            return tradeExpenseObjects
                .Select(o => adjustmentRatio == decimal.One
                    ? businessModelState.BusinessModelCache.GetTradeExpense(businessModelState, o)
                    : new TradeExpense(businessModelState, o, adjustmentRatio))
                .Cast<ITradeExpense>()
                .ToList();
        }
    }
}

/*
 * Builds the Australian dividend income summary for one currency by passing the base class a
 * sequence of cached dividend models.
 */
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.BusinessModel
{
    public class AustralianDividendsList : IncomeSummary<AustralianDividend>
    {
        public AustralianDividendsList(IBusinessModelState state, PortfolioManager.DatabaseModel.CurrencyObject currencyObject)
            : base(state, currencyObject, GetAustralianDividends(state))
        {
        }

        static private IEnumerable<AustralianDividend> GetAustralianDividends(IBusinessModelState state)
        {
            // Select is deferred, so the cache lookups run only when the base class enumerates the
            // filtered incomes.
            return state.Session.GetSplits().FilterIncomes(false, state.DataRange)
            .Select(ado => state.BusinessModelCache.GetAustralianDividend(state, ado));
        }
    }
}

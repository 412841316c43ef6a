using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// The dividends whose dates fall in the state's DataRange, as business models, with the
    /// income totals of IncomeSummary (the dividends' counterpart of AustralianDividendsList and
    /// TrustDistributionsList).
    /// </summary>
    public class BusinessModelLoader : IncomeSummary<Dividend>
    {
        public BusinessModelLoader(IBusinessModelState state, PortfolioManager.DatabaseModel.CurrencyObject currencyObject)
            : base(state, currencyObject, GetDividends(state))
        {
        }

        private static IEnumerable<Dividend> GetDividends(IBusinessModelState state)
        {
            // Each dividend comes from the business model cache rather than being newly built.
            return state.Session.GetOptions().FilterIncomes(false, state.DataRange)
                .Select(dividendObject => state.BusinessModelCache.GetDividend(state, dividendObject));
        }
    }
}

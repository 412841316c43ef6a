using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class IncomeItemMapper : IncomeSummary<IncomeModel>
{
    public IncomeItemMapper(IBusinessModelState businessModelState, CurrencyObject currencyObject, IEnumerable<IncomeBaseObject> incomeObjects)
        : base(businessModelState, currencyObject, MapItems(businessModelState, incomeObjects))
    {
    }

    /// <summary>
    /// The cast throws InvalidCastException if the cache returns a different type. Mapping is lazy
    /// and runs per enumeration.
    /// </summary>
    static IEnumerable<IncomeModel> MapItems(IBusinessModelState businessModelState, IEnumerable<IncomeBaseObject> incomeObjects)
    {
        return incomeObjects.Select(incomeObject => businessModelState.BusinessModelCache.GetIncomeBase(businessModelState, incomeObject));
    }
}

using PortfolioManager.BusinessModel;
using System;

using System.Linq;

using System.Text;

public sealed class AssignedQuantityPosition : FilterableBusinessModelList<AssignedIncomeQuantityViewModel>
{
    private readonly Currency m_Currency;
    private DeferredValue<decimal> m_TotalQuantityAssigned;
    public DeferredValue<Money> WeightedAverageCostBasisPriceValue;

    /// <summary>
    /// The income's assigned quantities, each through the cache's view model, in the currency of
    /// the income's ticker.
    /// </summary>
    public AssignedQuantityPosition(IBusinessModelState businessModelState,
        System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.AssignedIncomeQuantityObject> assignedIncomeQuantityObjects,
        PortfolioManager.DatabaseModel.CurrencyObject currencyObject)
        : base(businessModelState)
    {
        m_Currency = new Currency(currencyObject);
        AddBusinessModelRange(assignedIncomeQuantityObjects.Select(a => businessModelState.BusinessModelCache.GetAssignedIncomeQuantity(businessModelState, a)));
        InitializeLazyValues();
    }
    /// <summary>
    /// This must be called before TotalQuantityAssigned or WeightedAverageCostBasisPrice is read,
    /// because both read deferred fields set here.
    /// </summary>
    public void InitializeLazyValues()
    {
        m_TotalQuantityAssigned = new DeferredValue<decimal>(() =>
        {
            return BusinessModels.Sum(a => a.Quantity);
        });

        // For each group, the weight is its share of total quantity, multiplied by the plain mean
        // cost of its trades in base currency. The weighted sum is the result. Example: groups of
        // 30 and 10 with means of 4 and 8 give 0.75*4 + 0.25*8 = 5.
        WeightedAverageCostBasisPriceValue = new DeferredValue<Money>(() =>
        {
            decimal? sum = decimal.Zero;
            foreach (AssignedIncomeQuantityViewModel assignedIncome in BusinessModels)
            {
                decimal? quantitySum = decimal.Zero;
                foreach (TradeBase trade in assignedIncome.Trades.BusinessModels)
                {
                    Money convertedCostBasisPrice = BusinessModelState.CurrencyConverter.Convert(trade.CostBasisPrice, BaseCurrency, trade.BuyDateTime);
                    // A cost that cannot be converted counts as zero but is still included in the
                    // trade count, which pulls the mean down.
                    decimal costBasisPriceBaseCurrency = convertedCostBasisPrice.IsNaN ? decimal.Zero : (decimal)convertedCostBasisPrice;
                    quantitySum += costBasisPriceBaseCurrency;
                }
                decimal? weight = DecimalMath.SafeDivide(assignedIncome.Quantity, TotalQuantityAssigned);
                decimal? average = DecimalMath.SafeDivide(quantitySum, assignedIncome.Trades.BusinessModels.Count);
                decimal product = (weight * average) ?? decimal.Zero;
                sum += product;
            }

            return new Money(BaseCurrency, sum);
        });
    }

    public Currency BaseCurrency => m_Currency;
    public decimal TotalQuantityAssigned => m_TotalQuantityAssigned.Value;
    public Money WeightedAverageCostBasisPrice => WeightedAverageCostBasisPriceValue.Value;
}

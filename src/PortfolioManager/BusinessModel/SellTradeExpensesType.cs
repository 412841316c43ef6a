/*
 * Chooses whether a sell's trade expenses use real amounts or computed ones.
 */
namespace PortfolioManager.BusinessModel
{
    public enum SellTradeExpensesType
    {
        Real,
        Computed
    }
}

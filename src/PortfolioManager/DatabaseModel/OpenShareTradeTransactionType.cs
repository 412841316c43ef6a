/*
 * Whether an open share trade is a plain trade or an income reinvestment.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum OpenShareTradeTransactionType
    {
        Trade,
        IncomeReinvestment
    }
}

/*
 * Direction of an account transaction: debit or credit.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum AccountTransactionType
    {
        Debit,
        Credit
    }
}

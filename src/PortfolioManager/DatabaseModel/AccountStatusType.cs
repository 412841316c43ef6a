/*
 * Whether an account is open or closed.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum AccountStatusType
    {
        Open,
        Closed
    }
}

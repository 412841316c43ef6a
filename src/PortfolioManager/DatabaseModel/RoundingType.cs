/*
 * Rounding direction: none, down or up.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum RoundingType
    {
        None,
        Down,
        Up
    }
}

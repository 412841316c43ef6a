/*
 * How an initial stop loss or target is given: none, fixed, or percentage.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum InitialStopLossOrTargetType
    {
        None,
        Fixed,
        Percentage
    }
}

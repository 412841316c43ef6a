/*
 * States a data feed can be in: enabled, disabled, running or pending.
 */
namespace PortfolioManager.DataFeed.Core.Engine
{
    public enum DataFeedStatusType
    {
        Enabled,
        Disabled,
        Running,
        Pending,
    }
}

/*
 * Read-only view of three integer tuning values for message distribution, message overload and
 * subscriber cleanup.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyDeveloperMessageManagerSettings
    {
        int MessageDistributionInterval { get; }

        int MessageOverloadCount { get; }

        int MessageSubscriberGarbageCollectionInterval { get; }
    }
}

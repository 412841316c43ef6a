/*
 * Read-only portfolio-management settings: which strategy assigns closing trades, and whether the
 * tax-deferred component reduces the cost base.
 */
using PortfolioManager.Core;

namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserPortfolioManagementSettings
    {
        UserPortfolioManagementSettings Copy();

        CloseTradeAssignmentStrategyType CloseTradeAssignmentStrategyType { get; }

        bool TaxDeferredComponentReducesCostBase { get; }
    }
}

/*
 * Read-only license settings: an optional maintenance-expiry reminder date, plus Copy for an
 * editable form.
 */
using System;

namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserLicenseSettings
    {
        DateTime? MaintenancePeriodExpiryReminderDate { get; }

        UserLicenseSettings Copy();
    }
}

/*
 * Holds the license-related user setting, an optional date for the maintenance-period expiry
 * reminder, as an XML-serializable object whose setter goes through the base class's SetProperty.
 * Copy gives a separate instance by having AutoMapper map this object onto a new one of the same
 * type.
 */
using AutoMapper;
using PortfolioManager.Util.Binding;
using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    [Serializable]
    public class UserLicenseSettings : SimpleBindableObject, IReadOnlyUserLicenseSettings
    {
        /// <summary>
        /// Null by default; with IsNullable set, XmlSerializer writes a null value as a nil element
        /// instead of leaving it out.
        /// </summary>
        private DateTime? _maintenancePeriodExpiryReminderDate = null;

        public UserLicenseSettings Copy()
        {
            IMapper mapper = AutoMapperSetup.GetMapper();
            UserLicenseSettings mappedUserSettings = mapper.Map<UserLicenseSettings, UserLicenseSettings>(this);
            return mappedUserSettings;
        }

        /// <summary>
        ///		MaintenancePeriodExpiryReminderDate indicates the maintenance period date of the licensed 
        ///		version of the application reminder is to be shown.
        /// </summary>
        [XmlElement(ElementName = nameof(MaintenancePeriodExpiryReminderDate), IsNullable = true)]
        public DateTime? MaintenancePeriodExpiryReminderDate
        {
            get { return _maintenancePeriodExpiryReminderDate; }
            set { SetProperty(ref _maintenancePeriodExpiryReminderDate, value, () => MaintenancePeriodExpiryReminderDate); }
        }
    }
}

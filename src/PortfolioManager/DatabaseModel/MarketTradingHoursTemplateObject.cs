/*
 * Maps a persistent template record holding a name, a description and a time-zone identifier, with
 * two one-to-many associations: the markets that refer to it and the trading-hours periods it
 * owns. New instances start with an empty name, and the nullable MarkedForDeletionRecord value
 * takes part in the name's uniqueness rule.
 */
namespace PortfolioManager.DatabaseModel
{
    using PortfolioManager.Core;
    using System.Collections.Generic;
    using System.ComponentModel;

    using DevExpress.Xpo;
    using PortfolioManager.DatabaseModel;

    /// <summary>
    /// Persistent template of market trading hours, owning its trading-hours periods and used by
    /// its markets.
    /// </summary>
    public class MarketTradingHoursTemplateObject : ModelObjectBase
    {
        public MarketTradingHoursTemplateObject(UnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// XPO calls this for newly created objects rather than loaded ones, so only a fresh
        /// template gets an empty Name instead of null; the base call runs first and sets the
        /// creation timestamps.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Name = string.Empty;
        }

        [NonPersistent]
        public TypeSafeObjectID<MarketTradingHoursTemplateObject> TypeSafeMarketTradingHoursTemplateObjectID
        {
            get
            {
                // Built on first read by explicit conversion of this object and cached, so later
                // reads return the same instance.
                if (this.typeSafeMarketTradingHoursTemplateObjectID == null)
                {
                    this.typeSafeMarketTradingHoursTemplateObjectID
                        = (TypeSafeObjectID<MarketTradingHoursTemplateObject>)this;
                }

                return this.typeSafeMarketTradingHoursTemplateObjectID;
            }
        }

        /// <summary>
        /// Not aggregated: deleting the template clears the markets' reference to it and keeps the
        /// markets.
        /// </summary>
        [Association("MarketTradingHoursTemplateObject-MarketObjects")]
        public IList<MarketObject> MarketObjects
        {
            get { return GetList<MarketObject>(); }
        }

        /// <summary>
        /// The unique index spans Name and MarkedForDeletionRecord together, so two templates may
        /// share a Name only when their MarkedForDeletionRecord values differ, for example 5 and 6;
        /// names are limited to 64 characters.
        /// </summary>
        [Indexed("MarkedForDeletionRecord", Unique = true), Size(64)]
        public string Name
        {
            get => name;
            set => SetPropertyValue(nameof(Name), ref name, value);
        }

        [Size(2048)]
        public string Description
        {
            get => description;
            set => SetPropertyValue(nameof(Description), ref description, value);
        }

        [Size(32)]
        public string TimeZoneID
        {
            get => timeZoneID;
            set => SetPropertyValue(nameof(TimeZoneID), ref timeZoneID, value);
        }

        /// <summary>
        /// Aggregated, so the periods belong to the template and are deleted along with it, unlike
        /// the markets above.
        /// </summary>
        [Aggregated, Association("MarketTradingHoursTemplateObject-MarketTradingHoursPeriodObjects")]
        public IList<MarketTradingHoursPeriodObject> MarketTradingHoursPeriodObjects
        {
            get { return GetList<MarketTradingHoursPeriodObject>(); }
        }

        [Indexed]
        public long? MarkedForDeletionRecord
        {
            get { return m_MarkedForDeletionRecord; }
            set { SetPropertyValue(nameof(MarkedForDeletionRecord), ref m_MarkedForDeletionRecord, value); }
        }

        private TypeSafeObjectID<MarketTradingHoursTemplateObject> typeSafeMarketTradingHoursTemplateObjectID;
        private string name;
        private string description;
        private string timeZoneID;
        private long? m_MarkedForDeletionRecord;
    }
}

/*
 * Builds an in-memory snapshot of one market from its database object: its key, its name, its
 * resolved time zone and the weekly trading windows from its trading-hours template.
 */
using System;
using System.Collections.Generic;

using PortfolioManager.DatabaseModel;
using PortfolioManager.Model.Markets;
using PortfolioManager.Common;

namespace PortfolioManager.Core
{
    public class MarketInfo
    {
        public MarketInfo(MarketObject marketObject)
        {
            this.marketKey = (MarketObjectId)marketObject;
            this.name = marketObject.Name;

            // FindSystemTimeZoneById throws if the stored ID is unknown on this machine, so
            // construction fails rather than yielding a market without a time zone.
            this.timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(marketObject.MarketTradingHoursTemplateObject.TimeZoneID);

            this.marketTradingHours = new ResultList<TradingWindow>();
            // Each template period becomes one TradingWindow, kept in the template's enumeration
            // order; an empty period set gives an empty list.
            foreach (DatabaseModel.MarketTradingHoursPeriodObject tradingDayPeriod in marketObject.MarketTradingHoursTemplateObject.MarketTradingHoursPeriodObjects)
            {
                TradingWindow weeklyTimeRange = tradingDayPeriod.ToWeeklyTimeRange();
                this.marketTradingHours.Add(weeklyTimeRange);
            }
        }

        public MarketObjectId MarketKey => marketKey;

        public string Name => name;

        public TimeZoneInfo TimeZoneInfo => timeZoneInfo;

        public IReadOnlyList<TradingWindow> MarketTradingHours => marketTradingHours;

        private readonly MarketObjectId marketKey;
        private readonly string name;
        private readonly TimeZoneInfo timeZoneInfo;
        private readonly ResultList<TradingWindow> marketTradingHours;
    }
}

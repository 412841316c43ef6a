/*
 * Window over a market trading-hours template. It exposes the template object and a settable
 * selected time zone, with change notification.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.ComponentModel;

namespace PortfolioManager.UI.Window.MarketTradingHoursTemplate.Common
{
    public interface IMarketTradingHoursTemplateWindow :
        INotifyPropertyChanged
    {
        MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject { get; }

        TimeZoneInfo SelectedTimeZoneInfo { get; set; }
    }
}

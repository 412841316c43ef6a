using System;
using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of one trading-hours period of a template; they apply only when a caller asks for this
/// rule set by name. A period belongs to a template, its times are times of day, and it must span
/// some time (a new period starts Monday 00:00 to Monday 00:00, which spans none).
/// </summary>
public sealed class MarketTradingHoursPeriodRules : AbstractValidator<MarketTradingHoursPeriodObject>
{
    public MarketTradingHoursPeriodRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(p => p.MarketTradingHoursTemplateObject).NotNull();
            RuleFor(p => p.StartTime).Must(IsTimeOfDay).WithMessage("The start time must be a time of day.");
            RuleFor(p => p.EndTime).Must(IsTimeOfDay).WithMessage("The end time must be a time of day.");
            RuleFor(p => p).Must(p => p.StartDayOfWeek != p.EndDayOfWeek || p.StartTime != p.EndTime)
                .OverridePropertyName(nameof(MarketTradingHoursPeriodObject.EndTime))
                .WithMessage("The trading hours period must end at another time than it starts.");
        });
    }

    private static bool IsTimeOfDay(TimeSpan time)
    {
        return time >= TimeSpan.Zero && time < TimeSpan.FromDays(1);
    }
}

using System;
using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of a market trading-hours template; they apply only when a caller asks for this rule set
/// by name. The markets and the templates' view models look the template's time zone up by its id,
/// so it must name a time zone this system knows.
/// </summary>
public sealed class MarketTradingHoursTemplateRules : AbstractValidator<MarketTradingHoursTemplateObject>
{
    public MarketTradingHoursTemplateRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(p => p.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
            RuleFor(p => p.Description).MaximumLength(2048);
            RuleFor(p => p.TimeZoneID).NotNull().Length(1, 32).Must(IsKnownTimeZone);
        });
    }

    private static bool IsKnownTimeZone(string timeZoneId)
    {
        if (string.IsNullOrEmpty(timeZoneId))
        {
            return false;
        }

        try
        {
            TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            return true;
        }
        catch (TimeZoneNotFoundException)
        {
            return false;
        }
        catch (InvalidTimeZoneException)
        {
            return false;
        }
    }
}

/*
 * Checks, inside a named rule set, that a date-time parameter's default value lies between
 * DateBounds.MinDate and MaxDate inclusive.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class DateTimeParameterValidator : ParameterValidator<DateTimeParameterObject>
{
    public DateTimeParameterValidator() : base()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.DefaultValue).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName(ResourceStrings.Lookup(-467637258));
        });
    }
}

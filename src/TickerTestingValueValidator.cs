/*
 * FluentValidation validator for ticker testing values: inside one named rule set it requires
 * Value to be non-null and labels it for messages, so the rule runs only when that rule set is
 * selected.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TickerTestingValueValidator : TestingValueValidator<TickerTestingValueObject>
{
    public TickerTestingValueValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.Value).NotNull().WithName(ResourceStrings.Lookup(-467425675));
        });
    }
}

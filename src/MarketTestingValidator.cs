/*
 * Validates market testing values by requiring a non-null Value, inside a named FluentValidation
 * rule set that only runs when that set is selected.
 */
using System.Linq;
using FluentValidation;
using PortfolioManager.DatabaseModel.Block;
using PortfolioManager.DatabaseModel.Formula;

public sealed class MarketTestingValidator : TestingValueValidator<MarketTestingValueObject>
{
    public MarketTestingValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), AddValueRules);
    }

    private void AddValueRules()
    {
        RuleFor(x => x.Value)
            .NotNull()
            .WithName(ResourceStrings.Lookup(-467425675));
    }
}

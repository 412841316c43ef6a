/*
 * Validates saved watch list values under a named rule set. Value must not be null, and errors
 * report it as Watch List.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class WatchListSavedValueValidator : RuleSetValidator<WatchListSavedValueObject>
{
    public WatchListSavedValueValidator()
    {
        RuleSet("WatchListSavedValueValidator", () =>
        {
            RuleFor(x => x.Value).NotNull().WithName("Watch List");
        });
    }
}

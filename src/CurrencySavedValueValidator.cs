/*
 * Validates saved currency values: the "Default" rule set requires Value to be non-null.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class CurrencySavedValueValidator : RuleSetValidator<CurrencySavedValueObject>
{
    public CurrencySavedValueValidator()
    {
        this.RuleSet("Default", () =>
        {
            this.RuleFor(j => j.Value).NotNull().WithName(nameof(CurrencySavedValueObject.Value));
        });
    }
}

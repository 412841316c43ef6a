/*
 * Validator for currency testing values whose default rule set requires Value to be non-null.
 */
using PortfolioManager.DatabaseModel.Formula;
using FluentValidation;

public sealed class CurrencyTestingValueValidator : TestingValueValidator<CurrencyTestingValueObject>
{
    public CurrencyTestingValueValidator()
    {
        RuleSet("default", () => RuleFor(x => x.Value).NotNull().WithName("Value"));
    }
}

/*
 * Validates MarketSavedValueObject under the rule set "ShareMarketObject", which requires only
 * that Value is non-null and reports failures under that property's name.
 */
using System.Reflection.Emit;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using FluentValidation;
using FluentValidation.Validators;

public sealed class MarketSavedValueValidator : RuleSetValidator<MarketSavedValueObject>
{
    public MarketSavedValueValidator()
    {
        RuleSet("ShareMarketObject", () =>
        {
            RuleFor(x => x.Value).NotNull().WithName(nameof(MarketSavedValueObject.Value));
        });
    }
}

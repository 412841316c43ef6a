/*
 * Validates MarketObject within one named rule set: Name must be non-null and 1 to 64 characters,
 * and CurrencyObject is required only when MarketType is Ordinary.
 */
using FluentValidation;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class MarketObjectRules : AbstractValidator<MarketObject>
{
    public MarketObjectRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(p => p.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
            RuleFor(p => p.CurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467532118)).When((a) => a.MarketType == MarketType.Ordinary);
        });
    }
}

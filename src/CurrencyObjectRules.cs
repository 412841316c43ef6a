using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of a currency, in the "Value" set CurrencyObjectValidator runs when a currency is saved:
/// a name of 1 to 64 and a code of 1 to 12 characters and a culture name of at most 12, as the
/// columns allow, and a display precision that is not negative.
/// </summary>
public sealed class CurrencyObjectRules : AbstractValidator<CurrencyObject>
{
    public CurrencyObjectRules()
    {
        RuleSet("Value", () =>
        {
            RuleFor(c => c.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
            RuleFor(c => c.Code).NotNull().Length(1, 12);
            RuleFor(c => c.CultureName).Length(0, 12);
            RuleFor(c => c.DisplayPrecision).GreaterThanOrEqualTo(0);
        });
    }
}

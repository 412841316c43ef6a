/*
 * Validates a trade group inside a named rule set: a currency is required, the name is required at
 * 1 to 64 characters, and the description is capped at 2048 characters without a NotNull rule.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class TradeGroupValidator : AbstractValidator<TradeGroupObject>
{
    public TradeGroupValidator() : base()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(t => t.CurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467532118));
            RuleFor(t => t.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
            RuleFor(t => t.Description).Length(0, 2048).WithName(ResourceStrings.Lookup(-467417051));
        });
    }
}

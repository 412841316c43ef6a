/*
 * FluentValidation rules for a payout. The account and currency conversion rate must be set, and
 * the amount must be above zero.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class PayoutObjectRules : AbstractValidator<PayoutObject>
{
    public PayoutObjectRules()
    {
        // These rules sit in a named rule set, so they run only when a validation call selects
        // that set.
        RuleSet(ResourceStrings.Lookup(-467416225), delegate
        {
            RuleFor((PayoutObject payoutObject) => payoutObject.AccountObject).NotNull().WithName(ResourceStrings.Lookup(-467427368));
            RuleFor((PayoutObject payoutObject) => payoutObject.CurrencyConversionRateObject).NotNull().WithName(ResourceStrings.Lookup(-467634212));
            // GreaterThan is strict, so a zero amount fails as well as a negative one.
            RuleFor((PayoutObject payoutObject) => payoutObject.Amount).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467416675));
        });
    }
}

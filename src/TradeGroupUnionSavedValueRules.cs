/*
 * FluentValidation rules that, within one named rule set, require the saved value's Value to be
 * non-null and report it under a looked-up display name.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionSavedValueRules : RuleSetValidator<TradeGroupUnionSavedValueObject>
{
    public TradeGroupUnionSavedValueRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225),
        () =>
        {
            RuleFor(v => v.Value)
              .NotNull().WithName(ResourceStrings.Lookup(-467425675));
        });
    }
}

using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

/// <summary>
/// Field rules of a cost read from the source, in the validation rule set only. An explicit 0 in
/// the source is a valid cost; only negative amounts fail.
/// </summary>
public sealed class IntermediateTradeExpenseRules : AbstractValidator<TradeExpense>
{
    public IntermediateTradeExpenseRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.TradeExpenseType).IsInEnum();
            RuleFor(x => x.Amount).GreaterThanOrEqualTo(decimal.Zero).WithName(ResourceStrings.Lookup(-467416675));
        });
    }
}

/*
 * Validates an intermediate trade expense. Its label is built from the display text of its expense
 * type, taken from the enum display cache, instead of from a name.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

public sealed class TradeExpenseValidator : ValidatorBase
{
    public TradeExpenseValidator(TradeExpense item)
    {
        SelectOption display = EnumDisplayCache.GetDisplay(item.TradeExpenseType);
        string name = string.Format(ResourceStrings.Lookup(-467643985), display.Display);
        ValidateObject<TradeExpense, IntermediateTradeExpenseRules>(name, item, ResourceStrings.Lookup(-467416225));
    }
}

/*
 * Validates every expense attached to a trade in one pass and collects errors per expense. An
 * expense is flagged if its own date is set before the trade's date or if its name repeats an
 * earlier one.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class TradeExpenseObjectsValidator : ValidatorBase
{
    public TradeExpenseObjectsValidator(ITradeObject tradeObject)
    {
        TradeExpenseObject item = default(TradeExpenseObject);
        // Holds the names already seen, in loop order. The first expense with a given name passes,
        // and each later one with the same name is flagged.
        HashSet<string> hashSet = new HashSet<string>();
        foreach (TradeExpenseObject tradeExpenseObject in tradeObject.TradeExpenseObjects)
        {
            item = tradeExpenseObject;
            string text = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467643777), item.Name) : ResourceStrings.Lookup(-467430703));
            // The date and duplicate checks run only for expenses where ValidateObject returns
            // true. An expense that fails the basic rules is therefore left out of the name set.
            if (ValidateObject<TradeExpenseObject, TradeExpenseObjectRules>(text, item, ResourceStrings.Lookup(-467416225)))
            {
                // The trade's date applies unless the expense sets its own. An expense dated the
                // same instant as the trade passes.
                if (item.IsTransactionDateTimeDifferent && item.TransactionDateTime < tradeObject.TransactionDateTime)
                {
                    AddError(text, ResourceStrings.Lookup(-467643899));
                }
                // HashSet.Add returns false when the name is already present. For example, three
                // expenses named the same give two duplicate errors.
                if (!hashSet.Add(item.Name))
                {
                    AddError(text, ResourceStrings.Lookup(-467643449));
                }
            }
        }
    }
}

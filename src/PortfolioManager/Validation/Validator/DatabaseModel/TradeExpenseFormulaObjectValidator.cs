/*
 * Validates one trade expense formula and then checks its name against a caller-supplied list of
 * existing formulas. Another formula with the same name is reported under this item's display
 * name.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class TradeExpenseFormulaObjectValidator : ValidatorBase
{
    public TradeExpenseFormulaObjectValidator(IEnumerable<TradeExpenseFormulaObject> existingTradeExpenseFormulaObjects, TradeExpenseFormulaObject item)
    {
        // A blank or whitespace name gets a fixed label, and any other name is formatted into the
        // label. All errors for this item are grouped under that label.
        string name = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467643757), item.Name) : ResourceStrings.Lookup(-467427533));
        // Names are compared with string ==, which is ordinal and case-sensitive. The item itself
        // is skipped, so a list that already contains it does not report it as its own duplicate.
        if (ValidateObject<TradeExpenseFormulaObject, TradeExpenseFormulaValidator>(name, item, ResourceStrings.Lookup(-467416225)) && existingTradeExpenseFormulaObjects.Any((TradeExpenseFormulaObject other) => other.Name == item.Name && other != item))
        {
            AddError(name, ResourceStrings.Lookup(-467643727));
        }
    }
}

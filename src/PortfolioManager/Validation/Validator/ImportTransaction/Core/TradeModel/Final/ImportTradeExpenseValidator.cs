/*
 * Validates an imported trade expense and then checks that any date of its own is not earlier than
 * the date of the trade it belongs to.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

public sealed class ImportTradeExpenseValidator : ValidatorBase
{
    public ImportTradeExpenseValidator(ImportTradeExpense item)
    {
        // The name is formatted without a blank check, so an empty name still produces a label.
        string text = string.Format(ResourceStrings.Lookup(-467644385), item.Name);
        ValidateObject<ImportTradeExpense, ImportTradeExpenseRules>(text, item, ResourceStrings.Lookup(-467416225));
        // This date check runs even when ValidateObject fails. It needs ImportTradeBase to be set.
        if (item.IsTransactionDateTimeDifferent && item.TransactionDateTime < item.ImportTradeBase.TransactionDateTime)
        {
            AddError(text, ResourceStrings.Lookup(-467644381));
        }
    }
}

/*
 * Validates an imported trading note and rejects a note dated before the transaction date of its
 * parent trade.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

public sealed class ImportTradingNoteValidator : ValidatorBase
{
    public ImportTradingNoteValidator(ImportTradingNote item)
    {
        string text = string.Format(ResourceStrings.Lookup(-467643601), item.Title);
        ValidateObject<ImportTradingNote, ImportTradingNoteRules>(text, item, ResourceStrings.Lookup(-467416225));
        // The note's date is always compared, since there is no flag to skip it. A note dated the
        // same instant as the trade passes.
        if (item.DateTime < item.ImportTradeBase.TransactionDateTime)
        {
            AddError(text, ResourceStrings.Lookup(-467643924));
        }
    }
}

/*
 * Validates a trading note against its rule class. Errors are labelled with the note's title, or
 * with a fixed label when the title is blank.
 */
using PortfolioManager.DatabaseModel.TradingNote;

namespace PortfolioManager.Validation.Validator.DatabaseModel.TradingNote;

public sealed class TradingNoteObjectValidator : ValidatorBase
{
    public TradingNoteObjectValidator(TradingNoteObject item)
    {
        string name = ((!string.IsNullOrWhiteSpace(item.Title)) ? string.Format(ResourceStrings.Lookup(-467643601), item.Title) : ResourceStrings.Lookup(-467430776));
        ValidateObject<TradingNoteObject, TradingNoteRules>(name, item, ResourceStrings.Lookup(-467416225));
    }
}

using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

/// <summary>
/// Field rules of an imported trading note, in the validation rule set only. The limits are those
/// of the stored note (title up to 256, text up to 65536 characters).
/// </summary>
public sealed class ImportTradingNoteRules : AbstractValidator<ImportTradingNote>
{
    public ImportTradingNoteRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.Title).NotNull().Length(1, 256);
            RuleFor(x => x.DateTime).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
            RuleFor(x => x.TradingNoteType).IsInEnum();
            RuleFor(x => x.Text).NotNull().MaximumLength(65536);
        });
    }
}

using FluentValidation;
using PortfolioManager.DatabaseModel.TradingNote;

namespace PortfolioManager.Validation.Validator.DatabaseModel.TradingNote;

/// <summary>
/// A stored trading note needs a title and a text that fit their columns (256 and 65536
/// characters) and a date in the supported range.
/// </summary>
public sealed class TradingNoteRules : AbstractValidator<TradingNoteObject>
{
    public TradingNoteRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.Title).NotEmpty().MaximumLength(256);
            RuleFor(x => x.Text).NotEmpty().MaximumLength(65536);
            RuleFor(x => x.DateTime).ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
        });
    }
}

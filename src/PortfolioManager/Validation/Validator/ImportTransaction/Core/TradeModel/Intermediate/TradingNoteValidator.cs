using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Intermediate;

/// <summary>
/// A note read from the source has only its text, so the text is all that is checked.
/// </summary>
public sealed class TradingNoteValidator : ValidatorBase
{
    public TradingNoteValidator(TradingNote item)
    {
        ValidateObject<TradingNote, IntermediateTradingNoteRules>(ResourceStrings.Lookup(-467430776), item, ResourceStrings.Lookup(-467416225));
    }
}

/// <summary>
/// The text must be present and fit the stored note's text column (65536 characters).
/// </summary>
public sealed class IntermediateTradingNoteRules : AbstractValidator<TradingNote>
{
    public IntermediateTradingNoteRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.Text).NotEmpty().MaximumLength(65536);
        });
    }
}

using FluentValidation;
using PortfolioManager.UI.Window.Trade.Adjustment.TickerChange;

namespace PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.TickerChange;

/// <summary>
/// A ticker change needs both tickers, different from each other, a date in the supported range
/// and at least one of open or closed trades to move.
/// </summary>
public sealed class TickerChangeModelRules : AbstractValidator<TickerChangeModel>
{
    public TickerChangeModelRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(m => m.SelectedFromTickerBaseObject).NotNull();
            RuleFor(m => m.SelectedToTickerBaseObject).NotNull()
                .NotEqual(m => m.SelectedFromTickerBaseObject);
            RuleFor(m => m.EffectiveDateTime).ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
            RuleFor(m => m.IncludeOpenTrades).Equal(true).When(m => !m.IncludeClosedTrades);
        });
    }
}

public sealed class TickerChangeModelValidator : ValidatorBase
{
    public TickerChangeModelValidator(TickerChangeModel item)
    {
        ValidateObject<TickerChangeModel, TickerChangeModelRules>(nameof(TickerChangeModel), item, ResourceStrings.Lookup(-467416225));
    }
}

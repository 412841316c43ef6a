using FluentValidation;
using PortfolioManager.UI.Window.Trade.Adjustment.StockSplit;

namespace PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.StockSplit;

/// <summary>
/// A split needs a ticker, a date in the supported range and two positive quantities, since the
/// window divides by both.
/// </summary>
public sealed class StockSplitModelRules : AbstractValidator<StockSplitModel>
{
    public StockSplitModelRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(m => m.SelectedStockTickerObject).NotNull();
            RuleFor(m => m.EffectiveDateTime).ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
            RuleFor(m => m.OriginalQuantity).GreaterThan(decimal.Zero);
            RuleFor(m => m.NewQuantity).GreaterThan(decimal.Zero);
        });
    }
}

public sealed class StockSplitModelValidator : ValidatorBase
{
    public StockSplitModelValidator(StockSplitModel item)
    {
        ValidateObject<StockSplitModel, StockSplitModelRules>(nameof(StockSplitModel), item, ResourceStrings.Lookup(-467416225));
    }
}

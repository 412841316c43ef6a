using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Trade.Adjustment.Universal;

namespace PortfolioManager.Validation.Validator.Presenter.Trade.Adjustment.Universal;

/// <summary>
/// A general quantity or cost-basis adjustment needs a ticker, a date in the supported range,
/// something to adjust, a positive quantity percentage when the quantity is scaled, a
/// non-negative cost-basis value when the cost basis is changed, and a description that fits.
/// </summary>
public sealed class AdjustmentModelRules : AbstractValidator<AdjustmentModel>
{
    public AdjustmentModelRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(m => m.SelectedStockTickerObject).NotNull();
            RuleFor(m => m.EffectiveDateTime).ExclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate);
            RuleFor(m => m.QuantityAdjustmentType).NotEqual(QuantityAdjustmentType.None)
                .When(m => m.CostBasisAdjustmentType == CostBasisAdjustmentType.None);
            RuleFor(m => m.QuantityAdjustmentPercentage).GreaterThan(decimal.Zero)
                .When(m => m.QuantityAdjustmentType == QuantityAdjustmentType.Percentage);
            RuleFor(m => m.CostBasisAdjustmentValue).GreaterThanOrEqualTo(decimal.Zero)
                .When(m => m.CostBasisAdjustmentType != CostBasisAdjustmentType.None);
            RuleFor(m => m.Description).MaximumLength(2048);
        });
    }
}

public sealed class AdjustmentModelValidator : ValidatorBase
{
    public AdjustmentModelValidator(AdjustmentModel item)
    {
        ValidateObject<AdjustmentModel, AdjustmentModelRules>(nameof(AdjustmentModel), item, ResourceStrings.Lookup(-467416225));
    }
}

using FluentValidation;
using PortfolioManager.UI.Window.Trade.Adjustment.StockSplit;

namespace PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.StockSplit
{
    /// <summary>
    /// The stock split window's form: a ticker must be chosen and both quantities must be above
    /// zero, since the window divides each by the other to adjust quantities and cost bases.
    /// </summary>
    public sealed class StockSplitModelValidator : ValidatorBase
    {
        public StockSplitModelValidator(StockSplitModel item)
        {
            ValidateObject<StockSplitModel, StockSplitModelRules>(nameof(StockSplitModel), item);
        }
    }

    public sealed class StockSplitModelRules : AbstractValidator<StockSplitModel>
    {
        public StockSplitModelRules()
        {
            RuleFor(model => model.SelectedStockTickerObject).NotNull();
            RuleFor(model => model.OriginalQuantity).GreaterThan(0m);
            RuleFor(model => model.NewQuantity).GreaterThan(0m);
        }
    }
}

using FluentValidation;
using PortfolioManager.UI.Window.Trade.Adjustment.TickerChange;

namespace PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.TickerChange
{
    /// <summary>
    /// The ticker change window's form: both the old and the new ticker must be chosen, and they
    /// must differ, before the trades are moved from one to the other.
    /// </summary>
    public sealed class TickerChangeModelValidator : ValidatorBase
    {
        public TickerChangeModelValidator(TickerChangeModel item)
        {
            ValidateObject<TickerChangeModel, TickerChangeModelRules>(nameof(TickerChangeModel), item);
        }
    }

    public sealed class TickerChangeModelRules : AbstractValidator<TickerChangeModel>
    {
        public TickerChangeModelRules()
        {
            RuleFor(model => model.SelectedFromTickerBaseObject).NotNull();
            RuleFor(model => model.SelectedToTickerBaseObject).NotNull()
                .NotEqual(model => model.SelectedFromTickerBaseObject);
        }
    }
}

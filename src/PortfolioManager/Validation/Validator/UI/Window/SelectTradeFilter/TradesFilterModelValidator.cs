using FluentValidation;
using PortfolioManager.UI.Window.SelectTradeFilter;

namespace PortfolioManager.Validation.Validator.UI.Window.SelectTradeFilter
{
    /// <summary>
    /// The trade filter window's OK: a filter that is switched on must have something chosen (a
    /// watch list, at least one trade group, at least one trade group union).
    /// </summary>
    public sealed class TradesFilterModelValidator : ValidatorBase
    {
        public TradesFilterModelValidator(TradesFilterModel item)
        {
            ValidateObject<TradesFilterModel, TradesFilterModelRules>(nameof(TradesFilterModel), item);
        }
    }

    public sealed class TradesFilterModelRules : AbstractValidator<TradesFilterModel>
    {
        public TradesFilterModelRules()
        {
            RuleFor(model => model.SelectedWatchListObjectID)
                .Must(id => id != null && id.IsValid)
                .When(model => model.IsWatchListFilterEnabled);
            RuleFor(model => model.SelectedTradeGroupObjectIDs)
                .NotEmpty()
                .When(model => model.IsTradeGroupFilterEnabled);
            RuleFor(model => model.SelectedTradeGroupUnionObjectIDs)
                .NotEmpty()
                .When(model => model.IsTradeGroupUnionFilterEnabled);
        }
    }
}

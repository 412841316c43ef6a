using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Under the named rule set, a trade group saved value must not have a null Value.
/// </summary>
public sealed class TradeGroupValidator2 : RuleSetValidator<TradeGroupSavedValueObject> {

	public TradeGroupValidator2() {
		RuleSet(ResourceStrings.Lookup(-467416225), () => {
			this.RuleFor(_ => _.Value).NotNull().WithName(ResourceStrings.Lookup(-467425675));
		});
	}
}

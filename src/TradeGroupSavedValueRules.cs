/*
 * Requires a saved trade group value to be non-null within a named rule set.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupSavedValueRules : RuleSetValidator<TradeGroupSavedValueObject> {

	public TradeGroupSavedValueRules() {
		RuleSet(ResourceStrings.Lookup(-467416225), () => {
			this.RuleFor(_ => _.Value).NotNull().WithName(ResourceStrings.Lookup(-467425675));
		});
	}
}

/*
 * Validates open futures trades within a named rule set that adds to the margin-trade base
 * validator: tick size and tick value must both be strictly greater than zero.
 */
using DevExpress.Xpo;
using FluentValidation;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public sealed class OpenFuturesTradeObjectRules : OpenMarginTradeBaseValidator<OpenFuturesTradeObject> {

	public OpenFuturesTradeObjectRules() {
		RuleSet(ResourceStrings.Lookup(-467416225), () => {
			RuleFor(p => p.TickSize).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581202));
			RuleFor(p => p.TickValue).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581186));
		});
	}
}

/*
 * Declares a named rule set for open share margin trades but adds no rules to it, so any checks
 * come from the margin-trade base validator.
 */
using DevExpress.Xpo;
using FluentValidation;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public sealed class OpenShareMarginTradeObjectRules : OpenMarginTradeBaseValidator<OpenShareMarginTradeObject> {

	public OpenShareMarginTradeObjectRules() {
		RuleSet(ResourceStrings.Lookup(-467416225), () => {
		});
	}
}

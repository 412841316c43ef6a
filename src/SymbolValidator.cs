/*
 * Validates a SymbolObject under one named rule set: it needs a watch list, and a ticker symbol of
 * 1 to 32 characters.
 */
using PortfolioManager.DatabaseModel;

using FluentValidation;

public sealed class SymbolValidator : AbstractValidator<SymbolObject> {
	public SymbolValidator() {
		RuleSet(ResourceStrings.Lookup(-467416225), DefineRules);
	}

	void DefineRules() {
		RuleFor(symbol => symbol.WatchListObject).NotNull().WithName(ResourceStrings.Lookup(-467431502));
		RuleFor(symbol => symbol.TickerSymbol).NotNull().Length(1, 32).WithName(ResourceStrings.Lookup(-467430428));
	}
}

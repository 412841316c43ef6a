/*
 * Checks a currency conversion rate record: both currency references must be set and the rate must
 * be strictly above zero.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class CurrencyConversionRateValidator : AbstractValidator<CurrencyConversionRateObject> {
	public CurrencyConversionRateValidator() {
		// These rules run only when validation asks for this named rule set.
		RuleSet(ResourceStrings.Lookup(-467416225),
			() => {
				RuleFor(x => x.SourceCurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467635088));
				RuleFor(x => x.ConversionRate).GreaterThan(0m).WithName(ResourceStrings.Lookup(-467634870));
				RuleFor(x => x.TargetCurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467635088));
			});
	}
}

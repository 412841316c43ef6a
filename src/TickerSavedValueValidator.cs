/*
 * Validates ticker saved values under the all-rules set, requiring a non-null Value reported under
 * the name "Ticker".
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TickerSavedValueValidator : RuleSetValidator<TickerSavedValueObject>
{
	public TickerSavedValueValidator()
	{
		RuleSet(FluentValidatorConstants.AllRuleSet, () =>
		{
			RuleFor(tickerValue => tickerValue.Value)
				.NotNull()
				.WithName("Ticker");
		});
	}
}

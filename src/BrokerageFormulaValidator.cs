/*
 * Validates brokerage formula objects under the all-rules set: Name must be non-null with 1 to 64
 * characters, and Description at most 2048.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class BrokerageFormulaValidator : AbstractValidator<BrokerageFormulaObject>
{
	public BrokerageFormulaValidator()
	{
		RuleSet(FluentValidatorConstants.AllRuleSet, () =>
		{
			RuleFor(o => o.Name)
				.NotNull()
				.Length(1, 64)
				.WithName("Name");

			RuleFor(o => o.Description)
				.Length(0, 2048)
				.WithName("Description");
		});
	}
}

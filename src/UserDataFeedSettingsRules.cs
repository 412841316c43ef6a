/*
 * FluentValidation rules requiring each of the three download limits to be at least 1, with the
 * display names used in messages. They sit in the "NumericUpDown" rule set, so they run only when
 * a validation call selects that set.
 */
using FluentValidation;
using PortfolioManager.AppSetting;

public sealed class UserDataFeedSettingsRules : AbstractValidator<IReadOnlyUserDataFeedSettings>
{
	public UserDataFeedSettingsRules()
	{
		RuleSet("NumericUpDown", AddNumericUpDownRules);
	}

	private void AddNumericUpDownRules()
	{
		RuleFor(a => a.MaximumNumberOfDaysOfTickDataToDownload)
			.GreaterThanOrEqualTo(1)
			.WithName("Max Data Days");

		RuleFor(a => a.MaximumNumberOfDaysOfRealtimeDataToDownload)
			.GreaterThanOrEqualTo(1)
			.WithName("Max Trades Days");

		RuleFor(a => a.MaximumNumberOfYearsOfEndOfDayDataToDownload)
			.GreaterThanOrEqualTo(1)
			.WithName("EoD Years");
	}
}

/*
 * Declares FluentValidation rules for a CSV import column, all registered by the constructor
 * inside one named rule set; each rule applies either always or only when the column's flags or
 * preprocessing type call for it.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Infrastructure.Localization;

/// <summary>
/// Validates the column definitions of CSV import templates.
/// </summary>
public sealed class CsvDataColumnValidator : AbstractValidator<CsvDataColumnObject>
{
	const int maxLength = 64;
	const int parameterValueMaxLength = 50;
	/// <summary>
	/// Serves as the lowest column index and the shortest parameter value, so index 0 and an empty
	/// parameter value both pass.
	/// </summary>
	const int defaultMinLength = 0;
	const int preprocessingCodeMaxLength = 65536;

	public CsvDataColumnValidator()
	{
		ConfigureExpressions();
	}

	void ConfigureExpressions()
	{
		// All rules sit in the validation rule set, so a caller validating with only the default
		// rule set runs none of them.
		RuleSet(ResourceStrings.Lookup(-467416225), () =>
		{
			// Checked only when the column is located by position rather than by name.
			RuleFor(c => c.ColumnIndex)
				.GreaterThanOrEqualTo(defaultMinLength)
				.When(c => !c.UseColumnName)
				.WithName(MessageConstants.GENERAL_COLUMN_INDEX_TOOLTIP);

			RuleFor(c => c.ColumnName)
				.NotNull()
				.Length(1, maxLength)
				.When(c => c.UseColumnName)
				.WithName(MessageConstants.TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NAME_TOOLTIP);

			RuleFor(c => c.ParameterValue)
				.Length(defaultMinLength, parameterValueMaxLength)
				.WithName(MessageConstants.TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PARAMETER_VALUE_NAME_COLUMN);

			// Both GenerateNewColumn and Preprocess need code; GenerateNewColumn additionally
			// needs a new column name below.
			RuleFor(c => c.PreprocessingCode)
				.NotNull()
				.Length(1, preprocessingCodeMaxLength)
				.When(c => c.PreprocessingType == PreprocessingType.GenerateNewColumn || c.PreprocessingType == PreprocessingType.Preprocess)
				.WithName(MessageConstants.TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PREPROCESSING_CODE_NAME_COLUMN);

			RuleFor(c => c.NewColumnName)
				.NotNull()
				.Length(1, maxLength)
				.When(c => c.PreprocessingType == PreprocessingType.GenerateNewColumn)
				.WithName(MessageConstants.TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NEW_COLUMN_NAME_COLUMN);
		});
	}
}

using PortfolioManager.ImportTransaction.Core;

namespace PortfolioManager.Validation.Validator.ImportTransaction.Core;

/// <summary>
/// The CSV reader settings of the wizard's first page, under the same rules as a saved CSV
/// template's settings.
/// </summary>
public sealed class CsvConfigurationModelValidator : ValidatorBase
{
    public CsvConfigurationModelValidator(CsvConfigurationModel item)
    {
        ValidateObject<CsvConfigurationModel, CsvConfigurationModelRules>(nameof(CsvConfigurationModel), item, ResourceStrings.Lookup(-467416225));
    }
}

/// <summary>
/// The CSV reader rules (CustomCsvConfigurationValidator) with nothing added.
/// </summary>
public sealed class CsvConfigurationModelRules : CustomCsvConfigurationValidator<CsvConfigurationModel>
{
}

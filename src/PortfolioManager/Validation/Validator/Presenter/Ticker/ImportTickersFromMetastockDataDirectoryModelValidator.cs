using PortfolioManager.Presenter.Ticker;

namespace PortfolioManager.Validation.Validator.Presenter.Ticker;

/// <summary>
/// The ticker import dialog's inputs under ImportTickersFromMetastockDataDirectoryValidator's
/// rules (a market of the ticker's type, a valid data folder), collected as Errors.
/// </summary>
public sealed class ImportTickersFromMetastockDataDirectoryModelValidator : ValidatorBase
{
    public ImportTickersFromMetastockDataDirectoryModelValidator(ImportTickersFromMetastockDataDirectoryModel model)
    {
        ValidateObject<ImportTickersFromMetastockDataDirectoryModel, ImportTickersFromMetastockDataDirectoryValidator>(
            nameof(ImportTickersFromMetastockDataDirectoryModel), model, ResourceStrings.Lookup(-467416225));
    }
}

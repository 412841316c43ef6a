using PortfolioManager.Presenter.Ticker;

namespace PortfolioManager.Validation.Validator.Presenter.Ticker
{
    /// <summary>
    /// Checks the choices of the ticker manager's MetaStock import before the dialog closes with OK,
    /// by the import rules (a market of the right type for the ticker type, a valid data folder).
    /// </summary>
    public sealed class ImportTickersFromMetastockDataDirectoryModelValidator : ValidatorBase
    {
        public ImportTickersFromMetastockDataDirectoryModelValidator(ImportTickersFromMetastockDataDirectoryModel model)
        {
            ValidateObject<ImportTickersFromMetastockDataDirectoryModel, ImportTickersFromMetastockDataDirectoryValidator>("Import From Metastock Data Directory", model, ResourceStrings.Lookup(-467416225));
        }
    }
}

using FluentValidation;
using PortfolioManager.Core;
using PortfolioManager.Presenter.WatchList;

namespace PortfolioManager.Validation.Validator.Presenter.WatchList
{
    /// <summary>
    /// Checks the choices of the watch list's MetaStock import before the dialog closes with OK: a
    /// market must be chosen, an ordinary one (watch-list symbols from a MetaStock folder are
    /// stocks), and the data folder path must pass path validation.
    /// </summary>
    public sealed class ImportTickersFromMetastockDataDirectoryModelValidator : ValidatorBase
    {
        public ImportTickersFromMetastockDataDirectoryModelValidator(ImportTickersFromMetastockDataDirectoryModel model)
        {
            ValidateObject<ImportTickersFromMetastockDataDirectoryModel, Rules>("Import From Metastock Data Directory", model, ResourceStrings.Lookup(-467416225));
        }

        public sealed class Rules : AbstractValidator<ImportTickersFromMetastockDataDirectoryModel>
        {
            public Rules()
            {
                RuleSet(ResourceStrings.Lookup(-467416225), () =>
                {
                    RuleFor(x => x.SelectedMarketObject).NotNull().WithName("Market Object");
                    RuleFor(x => x.SelectedMarketObject)
                        .Must(market => market.MarketType == MarketType.Ordinary)
                        .When(x => x.SelectedMarketObject != null)
                        .WithMessage("Only an ordinary market can take the symbols of a Metastock data directory.");
                    RuleFor(x => x.MetastockDataDirectoryPath)
                        .Must(path => !PathUtil.ValidatePath(path).HasValue())
                        .WithMessage("Metastock Data Directory Is Not Valid.");
                });
            }
        }
    }
}

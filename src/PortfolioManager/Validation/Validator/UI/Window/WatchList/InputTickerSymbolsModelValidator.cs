using FluentValidation;
using PortfolioManager.UI.Window.WatchList;

namespace PortfolioManager.Validation.Validator.UI.Window.WatchList
{
    /// <summary>
    /// The watch list's symbol import dialog: a market must be chosen and some symbol text given.
    /// </summary>
    public sealed class InputTickerSymbolsModelValidator : ValidatorBase
    {
        public InputTickerSymbolsModelValidator(ImportTickerSymbolsFromListModel item)
        {
            ValidateObject<ImportTickerSymbolsFromListModel, InputTickerSymbolsModelRules>(nameof(ImportTickerSymbolsFromListModel), item);
        }
    }

    public sealed class InputTickerSymbolsModelRules : AbstractValidator<ImportTickerSymbolsFromListModel>
    {
        public InputTickerSymbolsModelRules()
        {
            RuleFor(model => model.SelectedMarketObject).NotNull();
            RuleFor(model => model.TickerSymbols).NotEmpty();
        }
    }
}

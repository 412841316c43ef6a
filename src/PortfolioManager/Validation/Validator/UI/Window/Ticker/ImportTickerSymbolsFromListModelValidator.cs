using FluentValidation;
using PortfolioManager.UI.Window.Ticker;

namespace PortfolioManager.Validation.Validator.UI.Window.Ticker
{
    /// <summary>
    /// The ticker manager's symbol import dialog: a known ticker type, a market and some symbol
    /// text are needed before the tickers are made.
    /// </summary>
    public sealed class ImportTickerSymbolsFromListModelValidator : ValidatorBase
    {
        public ImportTickerSymbolsFromListModelValidator(ImportTickerSymbolsFromListModel item)
        {
            ValidateObject<ImportTickerSymbolsFromListModel, ImportTickerSymbolsFromListModelRules>(nameof(ImportTickerSymbolsFromListModel), item);
        }
    }

    public sealed class ImportTickerSymbolsFromListModelRules : AbstractValidator<ImportTickerSymbolsFromListModel>
    {
        public ImportTickerSymbolsFromListModelRules()
        {
            RuleFor(model => model.TickerType).IsInEnum();
            RuleFor(model => model.SelectedMarketObject).NotNull();
            RuleFor(model => model.TickerSymbols).NotEmpty();
        }
    }
}

/*
 * Declares FluentValidation rules inside one named rule set: a market object must be selected, and
 * ticker symbol text must be non-null and 1 to 65536 characters long.
 */
using FluentValidation;
using PortfolioManager.UI.Window.WatchList;

public sealed class ImportWatchListSymbolsValidator : AbstractValidator<ImportTickerSymbolsFromListModel> {
    #region Constructors
    public ImportWatchListSymbolsValidator() {
        RuleSet(ResourceStrings.Lookup(-467416225), () => {
            RuleFor(o => o.SelectedMarketObject).NotNull().WithName(ResourceStrings.Lookup(-467429710));
            RuleFor(o => o.TickerSymbols).NotNull().Length(1, 65536).WithName(ResourceStrings.Lookup(-467639894));
        });
    }
    #endregion
}

/*
 * Validates the import-tickers-from-Metastock model within one named rule set. A market object
 * must be chosen, and its market type must match the ticker type: FX for currency pairs, Ordinary
 * otherwise. The data directory path must pass PathUtil.ValidatePath. Both the path rule and its
 * message call ValidatePath, the first to decide validity and the second to describe the failure.
 */
using System;
using FluentValidation;
using PortfolioManager.Core;
using PortfolioManager.Presenter.Ticker;
using Views;

public sealed class ImportTickersFromMetastockDataDirectoryValidator : AbstractValidator<ImportTickersFromMetastockDataDirectoryModel>
{
    public ImportTickersFromMetastockDataDirectoryValidator()
    {
        // Rules inside a rule set run only when a caller asks for that rule set by name.
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(x => x.SelectedMarketObject).NotNull().WithName("Market Object");
            // Currency pairs may only go into an FX market; the Must passes a null market object
            // so that only the NotNull reports it and the message never touches it.
            RuleFor(x => x.SelectedMarketObject)
                .NotNull()
                .Must(z => z == null || z.MarketType == MarketType.FX)
                .When(z => z.TickerType == TickerType.CurrencyPair)
                .WithMessage(z => string.Format("{0} can only contain {1}",
                    EnumDisplayCache.GetDisplay(z.SelectedMarketObject.MarketType).Display,
                    EnumDisplayCache.GetDisplay(z.TickerType).Display));
            RuleFor(x => x.SelectedMarketObject)
                .NotNull()
                .Must(z => z == null || z.MarketType == MarketType.Ordinary)
                .When(z => z.TickerType != TickerType.CurrencyPair)
                .WithMessage(z => string.Format("{0} can only contain {1}",
                    EnumDisplayCache.GetDisplay(z.SelectedMarketObject.MarketType).Display,
                    EnumDisplayCache.GetDisplay(z.TickerType).Display));
            RuleFor(x => x.MetastockDataDirectoryPath)
                .Must(IsMetastockDirectoryValid)
                .WithMessage(z => $"Metastock Data Directory Is Not Valid.{GetErrorMessage(z.MetastockDataDirectoryPath)}");
        });
    }

    /// <summary>
    /// A path counts as valid when ValidatePath returns no error result; the model argument is not
    /// read.
    /// </summary>
    private static bool IsMetastockDirectoryValid(ImportTickersFromMetastockDataDirectoryModel model, string pathToMetastockDataDirectory)
    {
        return !PathUtil.ValidatePath(pathToMetastockDataDirectory).HasValue();
    }

    /// <summary>
    /// Called only for the message of a failed path rule, so ValidatePath has a value here; the
    /// returned text follows the fixed message directly, with no separator.
    /// </summary>
    private static string GetErrorMessage(string pathToMetastockDataDirectory)
    {
        ErrorResult validationResult = PathUtil.ValidatePath(pathToMetastockDataDirectory).Value;
        if (validationResult.ErrorType == ErrorReportKind.ErrorMessage)
        {
            return validationResult.ErrorMessage;
        }
        if (validationResult.ErrorType == ErrorReportKind.Exception)
        {
            return validationResult.Exception.ToString();
        }
        // Any other error kind raises an exception instead of producing a message.
        throw new InvalidEnumException(validationResult.ErrorType, "Unexpected error type");
    }
}

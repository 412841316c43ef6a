/*
 * Checks user ticker data settings with FluentValidation. Three quote limits and a percent
 * threshold must fall in fixed inclusive ranges, and the raw ticker data directory path must be
 * well formed and writable. The private helpers serve the path rules: one acts as the predicate,
 * and another builds the failure message from the same path validation result.
 */
using PortfolioManager.Validation.Validator.AppSetting;
using FluentValidation;
using System;
using System.Linq;
using PortfolioManager.AppSetting;
using PortfolioManager.Utility;
using Views;

/// <summary>
/// Validates the user ticker data settings.
/// </summary>
public sealed class UserTickerDataSettingsRules : AbstractValidator<IReadOnlyUserTickerDataSettings>
{
    #region private methods

    private static bool isRawTickerDataDirectoryWritable(IReadOnlyUserTickerDataSettings settings, string path)
    {
        // Environment variables are expanded before the write check, while the well-formedness
        // check runs on the unexpanded text.
        return PathUtil.CanWriteToDirectory(Environment.ExpandEnvironmentVariables(path));
    }

    private static bool isRawTickerDataDirectoryPathValid(IReadOnlyUserTickerDataSettings settings, string path)
    {
        // A value from ValidatePath means an error was found, so the path is valid only when it
        // returns none.
        return !PathUtil.ValidatePath(path).HasValue();
    }

    private static string getRawTickerDataDirectoryPathErrorMessage(IReadOnlyUserTickerDataSettings settings, string path)
    {
        // Runs only to build the message after the validity rule failed, so ValidatePath returns
        // an error here and Value can be read.
        ErrorResult result = PathUtil.ValidatePath(path).Value;
        if (result.ErrorType == ErrorReportKind.ErrorMessage)
            return result.ErrorMessage;

        if (result.ErrorType == ErrorReportKind.Exception)
            return result.Exception.ToString();

        // An error kind other than a message or an exception raises an exception instead of
        // returning a message.
        throw new InvalidEnumException(result.ErrorType, ResourceStrings.Lookup(-467635353));
    }
    #endregion

    /// <summary>
    /// Initializes the validator.
    /// </summary>
    public UserTickerDataSettingsRules()
    {
        this.RuleSet("Default", () =>
        {
            // InclusiveBetween keeps both ends: 1.1 and 2.0 pass, while 1.05 or 2.01 fail.
            RuleFor(settings => settings.MaxQuotesPercentThreshold).InclusiveBetween(1.1, 2.0).WithName(Resources.QuotesPercentThresholdPropertyName);
            RuleFor(settings => settings.MaxRealtimeQuotes).InclusiveBetween(10, 100000).WithName(Resources.MaxRealtimeQuotesPropertyName);
            RuleFor(settings => settings.MaxEndOfDayQuotes).InclusiveBetween(10, 100000).WithName(Resources.MaxEndOfDayQuotesPropertyName);
            RuleFor(settings => settings.MaxTickQuotes).InclusiveBetween(10, 100000).WithName(Resources.MaxTickQuotesPropertyName);

            RuleFor(settings => settings.RawTickerDataDirectoryPath)
                .Must(isRawTickerDataDirectoryPathValid)
                .WithMessage(settings => string.Format(Resources.RawTickerDataDirectoryPathIsInvalidTemplate, getRawTickerDataDirectoryPathErrorMessage(settings, settings.RawTickerDataDirectoryPath)));

            RuleFor(settings => settings.RawTickerDataDirectoryPath)
                .Must(isRawTickerDataDirectoryWritable)
                .WithMessage(Resources.RawTickerDataDirectoryPathIsEmpty);
        });
    }
}

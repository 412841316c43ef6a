/*
 * Validates a read-only CSV reader configuration. The line skip count must not be negative.
 * Delimiter, quote and comment characters must not collide with each other or with line breaks.
 * The comment character is checked only when comments are allowed.
 */
using System;
using FluentValidation;
using PortfolioManager.ImportTransaction.Core;
using PortfolioManager.Resources;

/// <summary>
/// Rules run only when the validation rule set is requested; a plain Validate call without naming
/// it checks nothing here.
/// </summary>
public abstract class CustomCsvConfigurationValidator<T> : AbstractValidator<T> where T : IReadOnlyCustomCsvConfiguration
{
    protected CustomCsvConfigurationValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(c => c.NumberOfLinesToSkip).GreaterThanOrEqualTo(0).WithName(Strings.CsvReaderValidator_NumberOfLinesToSkip);

            // The delimiter must be 1 to 5 characters long and contain no backslash, newline or
            // carriage return. It must also differ from the quote character. The null test inside
            // Must is needed because the rule chain keeps running after NotNull fails.
            RuleFor(c => c.Delimiter)
                .NotNull()
                .Length(1, 5)
                .Must((c, d) => d != null && !(d.Contains(@"\")
                                               || d.Contains("\n") || d.Contains(Escape.CarriageReturn) ||
                                               d == c.Quote.ToString()))
                .WithName(Strings.CsvReaderValidator_Delimiter);

            // Quote is a single char, so it is compared with the delimiter as a string; a
            // one-character delimiter equal to the quote fails both this rule and the delimiter
            // rule.
            RuleFor(c => c.Quote)
                .Must((c, d) =>
                    d != '\n' && d != '\r' && d != '\0' &&
                    d.ToString() != c.Delimiter)
                .WithName(Strings.CsvReaderValidator_Quote);

            // Beyond line breaks and NUL, spaces and tabs are also refused as comment characters,
            // and so are the quote and the delimiter.
            RuleFor(c => c.Comment)
                .Must((c, d) =>
                    d != '\n' && d != '\r' && d != '\0' && d != ' ' &&
                    d != '\t' && d != c.Quote && d.ToString() != c.Delimiter)
                .When(c => c.AllowComments)
                .WithName(Strings.CsvReaderValidator_Comment);
        });
    }
}

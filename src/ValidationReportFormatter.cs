/*
 * Builds multi-line error reports as strings. Each report starts with a localized line carrying
 * the total error count, then gives one localized line per error, indented by IndentLines at depth
 * 2. The grouped variants add a localized heading line for each group key before that group's
 * errors.
 */
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Views;

internal sealed class ValidationReportFormatter
{
    public static string FormatValidationErrors(ValidationResult result)
    {
        var builder = new StringBuilder();
        builder.AppendLine(string.Format(ResourceStrings.Lookup(-467616306), result.Errors.Count));
        foreach (var failure in result.Errors)
        {
            builder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467658225), failure.ErrorMessage), 2));
        }

        return builder.ToString();
    }

    public static string FormatErrorGroups(IReadOnlyDictionary<string, IReadOnlyCollection<ErrorResult>> a)
    {
        // Re-wraps each dictionary value as IEnumerable so both dictionary overloads share the
        // grouped writer below.
        return FormatErrorGroups(a.Select(b => new KeyValuePair<string, IEnumerable<ErrorResult>>(b.Key, b.Value)));
    }

    public static string FormatErrorGroups(IReadOnlyDictionary<string, ObservableReadOnlyCollection<ErrorResult>> a)
    {
        return FormatErrorGroups(a.Select(b => new KeyValuePair<string, IEnumerable<ErrorResult>>(b.Key, b.Value)));
    }

    public static string FormatErrorGroups(IEnumerable<KeyValuePair<string, IEnumerable<ErrorResult>>> a)
    {
        var builder = new StringBuilder();
        // The groups and each group's errors are enumerated twice, once to count and once to
        // write, so a lazy source must yield the same items both times. For group A with two
        // errors and group B with one, the header carries 3, then A's line and two indented
        // errors, then B's line and one.
        int requestCount = a.Sum(b => b.Value.Count());
        builder.AppendLine(string.Format(ResourceStrings.Lookup(-467616306), requestCount));
        foreach (var req in a)
        {
            builder.AppendLine(string.Format(ResourceStrings.Lookup(-467536400), req.Key));
            foreach (var failure in req.Value)
            {
                // Writes the message or the exception by kind; any other kind throws
                // InvalidEnumException, and the partly built report is dropped.
                switch (failure.ErrorType)
                {
                    case ErrorReportKind.ErrorMessage:
                        builder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467658225), failure.ErrorMessage), 2));
                        break;
                    case ErrorReportKind.Exception:
                        builder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467658225), failure.Exception), 2));
                        break;
                    default:
                        throw new InvalidEnumException(failure.ErrorType, ResourceStrings.Lookup(-467616297));
                }
            }
        }

        return builder.ToString();

    }

    public static string FormatErrorGroups(IReadOnlyDictionary<string, IReadOnlyCollection<string>> a)
    {
        var builder = new StringBuilder();
        // Uses the same layout for plain string messages, counting through each collection's
        // Count.
        int requestCount = a.Values.Sum(b => b.Count);
        builder.AppendLine(string.Format(ResourceStrings.Lookup(-467616306), requestCount));
        foreach (var req in a)
        {
            builder.AppendLine(string.Format(ResourceStrings.Lookup(-467536400), req.Key));
            foreach (var failure in req.Value)
            {
                builder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467658225), failure), 2));
            }
        }

        return builder.ToString();

    }

    /// <summary>
    /// Writes the heading as given, then one indented line per pair; an empty array leaves only the
    /// heading.
    /// </summary>
    public static string FormatNamedValues(string heading, Tuple<string, string>[] parameters)
    {
        var builder = new StringBuilder();
        builder.AppendLine(heading);

        foreach (var param in parameters)
        {
            var formatParam = StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467439621), param.Item1, param.Item2), 2);
            builder.AppendLine(formatParam);
        }

        return builder.ToString();
    }
}

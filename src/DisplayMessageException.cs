/*
 * Abstract serializable base for exceptions whose message text is produced by FormatMessage from a
 * text, an enum value and a hint.
 */
using System;
using JetBrains.Annotations;

[Serializable]
internal abstract class DisplayMessageException : Exception {
    /// <summary>
    /// UsedImplicitly tells JetBrains code analysis that this private method is reached without a
    /// visible direct call.
    /// </summary>
    [UsedImplicitly]
    private static string FormatMessage(string text, Enum globalENumValue, string exceptionHint) {
        // Builds a named-value report with three pairs: the enum value's runtime type name, its
        // display text from EnumDisplayCache, and the hint; the pair names come from resource
        // lookups.
        return ValidationReportFormatter.FormatNamedValues(text,
                                                           new[] {
                                                               new Tuple<string, string>(ResourceStrings.Lookup(-467521154), globalENumValue.GetType().ToString()),
                                                               new Tuple<string, string>(ResourceStrings.Lookup(-467616703), EnumDisplayCache.GetDisplay(globalENumValue).Display),
                                                               new Tuple<string, string>(ResourceStrings.Lookup(-467616682), exceptionHint)
                                                           });
    }
}

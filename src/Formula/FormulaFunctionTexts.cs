namespace PortfolioManager.Resources
{
    /// <summary>
    /// The exception texts of the formula language's series functions (ValueSeriesFunction,
    /// QuoteSeriesFunction2). Partial: other areas may add their own texts.
    /// </summary>
    internal static partial class Exceptions
    {
        public static string ThereAreNoBusinessModel => "The formula has no business model to read from.";

        public static string QuotesSourceNameNotSet => "The name of the quotes source is not set.";

        public static string QuotesOwnerNameNotSet => "The name of the ticker whose quotes are read is not set.";

        public static string QuotesSourceNotSet => "The quote series is not set.";

        public static string ValuesSourceNotSet => "The value series is not set.";

        public static string TimeSeriesGenerationPrecisionError => "The precision of the generated series must not be negative.";
    }
}

namespace PortfolioManager.Properties
{
    /// <summary>
    /// The texts of the formula language's currency function (CurrencyFunction). Partial: other
    /// areas may add their own texts.
    /// </summary>
    internal static partial class Resources
    {
        public static string ExceptionIBusinessModelStateMustBeSpecified => "The business model state must be specified.";

        public static string CurrencyNotFound => "Currency not found: ";
    }
}

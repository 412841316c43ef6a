namespace PortfolioManager.Resources
{
    /// <summary>
    /// The exception texts of the formula language's series functions (ValueSeriesFunction,
    /// QuoteSeriesLookupFunction). The program's texts are not in its sources and none are made up
    /// here: each gives its own name as a marker. Partial: other areas may add their own texts.
    /// </summary>
    internal static partial class Exceptions
    {
        public static string ThereAreNoBusinessModel => nameof(ThereAreNoBusinessModel);

        public static string QuotesSourceNameNotSet => nameof(QuotesSourceNameNotSet);

        public static string QuotesOwnerNameNotSet => nameof(QuotesOwnerNameNotSet);

        public static string QuotesSourceNotSet => nameof(QuotesSourceNotSet);

        public static string ValuesSourceNotSet => nameof(ValuesSourceNotSet);

        public static string TimeSeriesGenerationPrecisionError => nameof(TimeSeriesGenerationPrecisionError);
    }
}

namespace PortfolioManager.Properties
{
    /// <summary>
    /// The texts of the formula language's currency function (CurrencyFunction), each its own
    /// name as a marker (the program's texts are not in its sources). Partial: other areas may add
    /// their own texts.
    /// </summary>
    internal static partial class Resources
    {
        public static string ExceptionIBusinessModelStateMustBeSpecified => nameof(ExceptionIBusinessModelStateMustBeSpecified);

        public static string CurrencyNotFound => nameof(CurrencyNotFound);
    }
}

// Named texts of the CSV template validators. Their texts are not in the program's files, so each
// comes back as a marker made of its key (as ResourceStrings does with its numbers).

namespace PortfolioManager.Resources
{
    /// <summary>
    /// Field names of the CSV reader settings (CustomCsvConfigurationValidator).
    /// </summary>
    internal static class Strings
    {
        public static string CsvReaderValidator_NumberOfLinesToSkip => nameof(CsvReaderValidator_NumberOfLinesToSkip);

        public static string CsvReaderValidator_Delimiter => nameof(CsvReaderValidator_Delimiter);

        public static string CsvReaderValidator_Quote => nameof(CsvReaderValidator_Quote);

        public static string CsvReaderValidator_Comment => nameof(CsvReaderValidator_Comment);
    }

    /// <summary>
    /// Control characters named by the CSV reader rules.
    /// </summary>
    internal static class Escape
    {
        public const string CarriageReturn = "\r";
    }
}

namespace PortfolioManager.Infrastructure.Localization
{
    /// <summary>
    /// Field names of a CSV template column (CsvDataColumnValidator).
    /// </summary>
    internal static class MessageConstants
    {
        public static string GENERAL_COLUMN_INDEX_TOOLTIP => nameof(GENERAL_COLUMN_INDEX_TOOLTIP);

        public static string TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NAME_TOOLTIP => nameof(TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NAME_TOOLTIP);

        public static string TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PARAMETER_VALUE_NAME_COLUMN => nameof(TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PARAMETER_VALUE_NAME_COLUMN);

        public static string TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PREPROCESSING_CODE_NAME_COLUMN => nameof(TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_PREPROCESSING_CODE_NAME_COLUMN);

        public static string TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NEW_COLUMN_NAME_COLUMN => nameof(TRANSACTION_TEMPLATES_WIZARD_CSV_COLUMN_NEW_COLUMN_NAME_COLUMN);
    }
}

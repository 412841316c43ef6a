/*
 * Read-only view of the user's general preferences: startup behaviour, database backup location,
 * default quote kind, chart engines, default view start date and display precisions. Copy returns
 * an editable UserGeneralSettings. Each of the five precision properties is paired with a method
 * that takes an int argument and returns a format string.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.Chart.Bar;
using PortfolioManager.UI.Chart.Line;
using System;

namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserGeneralSettings
    {
        UserGeneralSettings Copy();

        bool OpenDefaultUserOnStartup { get; }

        bool ShowSuggestionsOnStartup { get; }

        bool AutomaticallyCloseSelectInstrumentTypeWindow { get; }

        bool BackupDatabaseOnStartup { get; }

        /// <summary>
        /// Stored unexpanded; GetExpandedDatabaseBackupDirectoryPath returns the expanded form.
        /// </summary>
        string RawDatabaseBackupDirectoryPath { get; }

        TickerQuotesType DefaultTickerQuotesType { get; }

        LineChartEngineType LineChartEngineType { get; }

        BarChartEngineType BarChartEngineType { get; }

        string GetExpandedDatabaseBackupDirectoryPath();

        DateTime ViewDefaultStartDateTime { get; }

        int DecimalValueDisplayPrecision { get; }

        /// <summary>
        /// Format-string counterpart of DecimalValueDisplayPrecision; the other precision pairs
        /// below follow the same pattern.
        /// </summary>
        string GetDecimalValueDisplayFormatString(
            int argNumber
        );

        int PercentValueDisplayPrecision { get; }

        string GetPercentValueDisplayFormatString(
            int argNumber
        );

        int StatisticValueDisplayPrecision { get; }

        string GetStatisticValueDisplayFormatString(
            int argNumber
        );

        int TradeQuantityValueDisplayPrecision { get; }

        string GetTradeQuantityValueDisplayFormatString(
            int argNumber
        );

        int IncomeQuantityValueDisplayPrecision { get; }

        string GetIncomeQuantityValueDisplayFormatString(
            int argNumber
        );
    }
}

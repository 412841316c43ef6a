/*
 * Holds a user's general preferences as bindable properties that XmlSerializer reads and writes
 * under fixed element names, with defaults set in the parameterless constructor. Each property
 * setter hands its backing field to the base class SetProperty, so every change goes through one
 * path. The format-string methods combine a resource template with one of the precision values.
 * GetExpandedDatabaseBackupDirectoryPath resolves the stored raw backup path each time it is
 * called. Copy produces a separate instance through the shared AutoMapper setup, so a caller can
 * edit the copy without changing this one.
 */
using AutoMapper;
using PortfolioManager.Core;
using PortfolioManager.UI.Chart.Bar;
using PortfolioManager.UI.Chart.Line;
using PortfolioManager.Util.Binding;
using System;
using System.IO;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Serializable marks the type for runtime serialization; XML persistence depends instead on
    /// the public parameterless constructor and the XmlElement names below.
    /// </summary>
    [Serializable]
    public class UserGeneralSettings : SimpleBindableObject, IReadOnlyUserGeneralSettings
    {
        private bool _openDefaultUserOnStartup;
        private bool _showSuggestionsOnStartup;
        private bool _automaticallyCloseSelectInstrumentTypeWindow;

        private bool _backupDatabaseOnStartup;
        private string _rawDatabaseBackupDirectoryPath;
        private TickerQuotesType _defaultTickerQuotesType;
        private DateTime _viewDefaultStartDateTime;
        private LineChartEngineType _lineChartEngineType;
        private BarChartEngineType _barChartEngineType;

        private int _decimalValueDisplayPrecision;
        private int _percentValueDisplayPrecision;
        private int _statisticValueDisplayPrecision;
        private int _tradeQuantityValueDisplayPrecision;
        private int _incomeQuantityValueDisplayPrecision;

        /// <summary>
        /// XmlSerializer calls this constructor before applying the elements it finds, so any
        /// element missing from a saved file keeps the default assigned here.
        /// </summary>
        public UserGeneralSettings()
        {
            _openDefaultUserOnStartup = false;
            _showSuggestionsOnStartup = true;
            _automaticallyCloseSelectInstrumentTypeWindow = true;

            _backupDatabaseOnStartup = true;
            // The default backup path is joined from four resource segments; Path.Combine puts
            // separators between them and starts over from any later segment that is rooted. The
            // result is stored unexpanded and is resolved only when the expanded path is
            // requested.
            _rawDatabaseBackupDirectoryPath = Path.Combine(ResourceStrings.GetMessage(-467424868), ResourceStrings.GetMessage(-467424864), ResourceStrings.GetMessage(-467424911), ResourceStrings.GetMessage(-467424019));
            _defaultTickerQuotesType = TickerQuotesType.EndOfDay;
            _lineChartEngineType = LineChartEngineType.SciCharts;
            _barChartEngineType = BarChartEngineType.SciCharts;
            _viewDefaultStartDateTime = new DateTime(1990, 1, 1);

            // Each precision value is passed unchanged as the second argument of its matching
            // format method; both quantity precisions start at 0 and the other three at 2.
            _decimalValueDisplayPrecision = 2;
            _percentValueDisplayPrecision = 2;
            _statisticValueDisplayPrecision = 2;
            _tradeQuantityValueDisplayPrecision = 0;
            _incomeQuantityValueDisplayPrecision = 0;
        }

        /// <summary>
        /// Map with the same source and destination type and no destination object builds a new
        /// instance from this one. Every field is a value type or a string, so later edits to
        /// either object do not show in the other.
        /// </summary>
        public UserGeneralSettings Copy()
        {
            return AutoMapperSetup.GetMapper().Map<UserGeneralSettings, UserGeneralSettings>(this);
        }

        /// <summary>
        /// The element name is fixed here, so renaming the property still leaves existing saved
        /// files readable. Changing this string would make XmlSerializer skip the old element and
        /// keep the constructor default.
        /// </summary>
        [XmlElement(ElementName = "OpenDefaultUserOnStartup")]
        public bool OpenDefaultUserOnStartup
        {
            get => _openDefaultUserOnStartup;
            // SetProperty receives the field by reference, the new value and an expression naming
            // the property; every setter in this class follows the same pattern, and a new setting
            // should too.
            set => SetProperty(ref _openDefaultUserOnStartup, value, () => OpenDefaultUserOnStartup);
        }

        [XmlElement(ElementName = "ShowSuggestionsOnStartup")]
        public bool ShowSuggestionsOnStartup
        {
            get => _showSuggestionsOnStartup;
            set => SetProperty(ref _showSuggestionsOnStartup, value, () => ShowSuggestionsOnStartup);
        }

        [XmlElement(ElementName = "AutomaticallyCloseSelectInstrumentTypeWindow")]
        public bool AutomaticallyCloseSelectInstrumentTypeWindow
        {
            get => _automaticallyCloseSelectInstrumentTypeWindow;
            set => SetProperty(ref _automaticallyCloseSelectInstrumentTypeWindow, value, () => AutomaticallyCloseSelectInstrumentTypeWindow);
        }

        [XmlElement(ElementName = "BackupDatabaseOnStartup")]
        public bool BackupDatabaseOnStartup
        {
            get => _backupDatabaseOnStartup;
            set => SetProperty(ref _backupDatabaseOnStartup, value, () => BackupDatabaseOnStartup);
        }

        [XmlElement(ElementName = "RawDatabaseBackupDirectoryPath")]
        public string RawDatabaseBackupDirectoryPath
        {
            get => _rawDatabaseBackupDirectoryPath;
            set => SetProperty(ref _rawDatabaseBackupDirectoryPath, value, () => RawDatabaseBackupDirectoryPath);
        }

        [XmlElement(ElementName = "DefaultTickerQuotesType")]
        public TickerQuotesType DefaultTickerQuotesType
        {
            get => _defaultTickerQuotesType;
            set => SetProperty(ref _defaultTickerQuotesType, value, () => DefaultTickerQuotesType);
        }

        [XmlElement(ElementName = "ViewDefaultStartDateTime")]
        public DateTime ViewDefaultStartDateTime
        {
            get => _viewDefaultStartDateTime;
            set => SetProperty(ref _viewDefaultStartDateTime, value, () => ViewDefaultStartDateTime);
        }

        [XmlElement(ElementName = "LineChartEngineType")]
        public LineChartEngineType LineChartEngineType
        {
            get => _lineChartEngineType;
            set => SetProperty(ref _lineChartEngineType, value, () => LineChartEngineType);
        }

        [XmlElement(ElementName = "BarChartEngineType")]
        public BarChartEngineType BarChartEngineType
        {
            get => _barChartEngineType;
            set => SetProperty(ref _barChartEngineType, value, () => BarChartEngineType);
        }

        [XmlElement(ElementName = "DecimalValueDisplayPrecision")]
        public int DecimalValueDisplayPrecision
        {
            get => _decimalValueDisplayPrecision;
            set => SetProperty(ref _decimalValueDisplayPrecision, value, () => DecimalValueDisplayPrecision);
        }

        /// <summary>
        /// argNumber becomes format argument 0 and DecimalValueDisplayPrecision becomes argument 1.
        /// For argNumber 3 with the default precision of 2, the template receives 3 and 2.
        /// </summary>
        public string GetDecimalValueDisplayFormatString(int argNumber)
        {
            return string.Format(ResourceStrings.GetMessage(-467424014), argNumber, DecimalValueDisplayPrecision);
        }

        [XmlElement(ElementName = "PercentValueDisplayPrecision")]
        public int PercentValueDisplayPrecision
        {
            get => _percentValueDisplayPrecision;
            set => SetProperty(ref _percentValueDisplayPrecision, value, () => PercentValueDisplayPrecision);
        }

        /// <summary>
        /// Percent values use their own resource template. The decimal, statistic, trade quantity
        /// and income quantity methods share one other template and differ only in the precision
        /// they pass.
        /// </summary>
        public string GetPercentValueDisplayFormatString(int argNumber)
        {
            return string.Format(ResourceStrings.GetMessage(-467424127), argNumber, PercentValueDisplayPrecision);
        }

        [XmlElement(ElementName = "StatisticValueDisplayPrecision")]
        public int StatisticValueDisplayPrecision
        {
            get => _statisticValueDisplayPrecision;
            set => SetProperty(ref _statisticValueDisplayPrecision, value, () => StatisticValueDisplayPrecision);
        }

        /// <summary>
        /// With the default statistic precision of 2, argNumber 0 gives the shared template the
        /// arguments 0 and 2.
        /// </summary>
        public string GetStatisticValueDisplayFormatString(int argNumber)
        {
            return string.Format(ResourceStrings.GetMessage(-467424014), argNumber, StatisticValueDisplayPrecision);
        }

        [XmlElement(ElementName = "TradeQuantityValueDisplayPrecision")]
        public int TradeQuantityValueDisplayPrecision
        {
            get => _tradeQuantityValueDisplayPrecision;
            set => SetProperty(ref _tradeQuantityValueDisplayPrecision, value, () => TradeQuantityValueDisplayPrecision);
        }

        /// <summary>
        /// Trade quantities default to precision 0, so argNumber 1 gives the shared template the
        /// arguments 1 and 0 until the setting is changed.
        /// </summary>
        public string GetTradeQuantityValueDisplayFormatString(int argNumber)
        {
            return string.Format(ResourceStrings.GetMessage(-467424014), argNumber, TradeQuantityValueDisplayPrecision);
        }

        [XmlElement(ElementName = "IncomeQuantityValueDisplayPrecision")]
        public int IncomeQuantityValueDisplayPrecision
        {
            get => _incomeQuantityValueDisplayPrecision;
            set => SetProperty(ref _incomeQuantityValueDisplayPrecision, value, () => IncomeQuantityValueDisplayPrecision);
        }

        public string GetIncomeQuantityValueDisplayFormatString(int argNumber)
        {
            return string.Format(ResourceStrings.GetMessage(-467424014), argNumber, IncomeQuantityValueDisplayPrecision);
        }

        /// <summary>
        /// Replaces Windows-style environment variables in the database backup path 
        /// with their corresponding values from the current user's environment settings.
        /// </summary>
        /// <returns>Database backup path with environment variables expanded.</returns>
        public string GetExpandedDatabaseBackupDirectoryPath()
        {
            // Names written as %NAME% are replaced, and a name with no matching variable stays as
            // written. A null raw path throws ArgumentNullException.
            return Environment.ExpandEnvironmentVariables(RawDatabaseBackupDirectoryPath);
        }
    }
}

/*
 * Holds the user's ticker-data limits and storage location as an XML-serializable object: a
 * percentage threshold, caps on realtime, end-of-day and tick quotes, and a directory path. The
 * path is kept in raw form. Callers who need a usable location call
 * GetExpandedTickerDataDirectoryPath, which expands environment variables on each call. Setters go
 * through the base class's SetProperty, and Copy maps this instance onto a new one with
 * AutoMapper.
 */
using AutoMapper;
using System;
using System.IO;
using System.Xml.Serialization;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.AppSetting
{
    [Serializable]
    public class UserTickerDataSettings : SimpleBindableObject, IReadOnlyUserTickerDataSettings
    {
        /// <summary>
        /// Field initializers supply the defaults. XmlSerializer runs them before applying the
        /// elements it finds, so any element missing from stored XML keeps its value here.
        /// </summary>
        private double _maxQuotesPercentThreshold = 1.5;
        private int _maxRealtimeQuotes = 1000;
        private int _maxEndOfDayQuotes = 1000;
        private int _maxTickQuotes = 1000;
        /// <summary>
        /// The default path joins four segments taken from ResourceStrings with Path.Combine, which
        /// puts a directory separator between segments that lack one.
        /// </summary>
        private string _rawTickerDataDirectoryPath = Path.Combine(ResourceStrings.Lookup(-467424868), ResourceStrings.Lookup(-467424864), ResourceStrings.Lookup(-467424911), ResourceStrings.Lookup(-467424019));

        public UserTickerDataSettings Copy()
        {
            IMapper mapper = AutoMapperSetup.GetMapper();
            UserTickerDataSettings mappedUserSettings = mapper.Map<UserTickerDataSettings, UserTickerDataSettings>(this);
            return mappedUserSettings;
        }

        /// <summary>
        ///		MaxQuotesPercentThreshold percentage of the maximum stock quotes to retain.
        /// </summary>
        [XmlElement(ElementName = nameof(MaxQuotesPercentThreshold))]
        public double MaxQuotesPercentThreshold
        {
            get { return _maxQuotesPercentThreshold; }
            set { SetProperty(ref _maxQuotesPercentThreshold, value, () => MaxQuotesPercentThreshold); }
        }

        /// <summary>
        ///		MaxRealtimeQuotes maximum number of the realtime quotes retained.
        /// </summary>
        [XmlElement(ElementName = nameof(MaxRealtimeQuotes))]
        public int MaxRealtimeQuotes
        {
            get { return _maxRealtimeQuotes; }
            set { SetProperty(ref _maxRealtimeQuotes, value, () => MaxRealtimeQuotes); }
        }

        /// <summary>
        ///		MaxEndOfDayQuotes maximum number of the end of day quotes retained.
        /// </summary>
        [XmlElement(ElementName = nameof(MaxEndOfDayQuotes))]
        public int MaxEndOfDayQuotes
        {
            get { return _maxEndOfDayQuotes; }
            set { SetProperty(ref _maxEndOfDayQuotes, value, () => MaxEndOfDayQuotes); }
        }

        /// <summary>
        ///		MaxTickQuotes maximum number of the tick quotes retained.
        /// </summary>
        [XmlElement(ElementName = nameof(MaxTickQuotes))]
        public int MaxTickQuotes
        {
            get { return _maxTickQuotes; }
            set { SetProperty(ref _maxTickQuotes, value, () => MaxTickQuotes); }
        }

        /// <summary>
        ///		RawTickerDataDirectoryPath indicates where the raw data will be stored.
        /// </summary>
        [XmlElement(ElementName = nameof(RawTickerDataDirectoryPath))]
        public string RawTickerDataDirectoryPath
        {
            get { return _rawTickerDataDirectoryPath; }
            set { SetProperty(ref _rawTickerDataDirectoryPath, value, () => RawTickerDataDirectoryPath); }
        }

        /// <summary>
        /// Expands against the current process environment on each call and leaves the raw property
        /// unchanged. A value such as %TEMP%\Quotes becomes the temp directory followed by \Quotes,
        /// and a variable that is not defined stays as written.
        /// </summary>
        public string GetExpandedTickerDataDirectoryPath()
        {
            string expandedTickerDataDirectoryPath = Environment.ExpandEnvironmentVariables(RawTickerDataDirectoryPath);
            return expandedTickerDataDirectoryPath;
        }
    }
}

using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Represents developer settings that control how ticker data should behave.
    /// </summary>
    /// <remarks>
    /// This class is NOT read-only.
    /// </remarks>
    [Serializable]
    public sealed class DeveloperTickerDataSettings : IReadOnlyDeveloperTickerDataSettings
    {
        /// <summary>
        /// Subdirectory name for end of day ticker data files.
        /// </summary>
        [XmlElement(ElementName = "EndOfDayTickerDataSubdirectory")]
        public string EndOfDayTickerDataSubdirectory { get; set; }

        /// <summary>
        /// Subdirectory name for realtime ticker data files.
        /// </summary>
        [XmlElement(ElementName = "RealtimeTickerDataSubdirectory")]
        public string RealtimeTickerDataSubdirectory { get; set; }

        /// <summary>
        /// Subdirectory name for tick ticker data files.
        /// </summary>
        [XmlElement(ElementName = "TickTickerDataSubdirectory")]
        public string TickTickerDataSubdirectory { get; set; }

        public DeveloperTickerDataSettings()
        {
            // These are bare folder names, not paths. Keeping them distinct stops end-of-day,
            // realtime and tick files from landing in the same folder.
            this.EndOfDayTickerDataSubdirectory = "EndOfDayTickerData";
            this.RealtimeTickerDataSubdirectory = "RealtimeTickerData";
            this.TickTickerDataSubdirectory = "TickTickerData";
        }
    }
}

using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Represents developer settings that control how asynchronous data feed should perform its tasks.
    /// </summary>
    /// <remarks>
    /// This class is NOT read-only.
    /// </remarks>
    [Serializable]
    public sealed class DeveloperDataFeedSettings : IReadOnlyDeveloperDataFeedSettings
    {
        /// <summary>
        /// Time in milliseconds at which subscribed data feed engines check for
        /// completed data feed commands.
        /// </summary>
        [XmlElement(ElementName = "DataFeedCommandExecutionInterval")]
        public int DataFeedCommandExecutionInterval { get; set; }

        /// <summary>
        /// Time in milliseconds at which subscribed data feed engines execute enabled data feed commands.
        /// </summary>
        [XmlElement(ElementName = "DataFeedEngineCommandExecutionInterval")]
        public int DataFeedEngineCommandExecutionInterval { get; set; }

        /// <summary>
        /// Time in milliseconds at which subscribed data feed engines
        /// should save its downloaded data to database.
        /// </summary>
        [XmlElement(ElementName = "DataFeedEngineSaveDataToDatabaseInterval")]
        public int DataFeedEngineSaveDataToDatabaseInterval { get; set; }

        /// <summary>
        /// Sender address of the feeds' diagnostic mails about responses they could not read.
        /// </summary>
        [XmlElement(ElementName = "DiagnosticMailSender")]
        public string DiagnosticMailSender { get; set; }

        /// <summary>
        /// Where the feeds' diagnostic mails go; empty (the default) sends none.
        /// </summary>
        [XmlElement(ElementName = "DiagnosticMailRecipient")]
        public string DiagnosticMailRecipient { get; set; }

        public DeveloperDataFeedSettings()
        {
            // Defaults are in milliseconds: 100 ms is 0.1 s, 6000 ms is 6 s and 30000 ms is 30 s.
            // With these values the completion check runs 60 times per execution cycle, and a save
            // happens once every 5 execution cycles.
            this.DataFeedCommandExecutionInterval = 100;   // 0.1  s
            this.DataFeedEngineCommandExecutionInterval = 6000;   // 6 s
            this.DataFeedEngineSaveDataToDatabaseInterval = 30000;  // 30 s
        }
    }
}

using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Represents developer settings that control how message manager should operate.
    /// </summary>
    /// <remarks>
    /// This class is NOT read-only.
    /// </remarks>
    [Serializable]
    public sealed class DeveloperMessageManagerSettings : IReadOnlyDeveloperMessageManagerSettings
    {
        /// <summary>
        /// Interval in milliseconds until unpublished messages are distributed to subscribers.
        /// </summary>
        [XmlElement(ElementName = "MessageDistributionInterval")]
        public int MessageDistributionInterval { get; set; }

        /// <summary>
        /// Interval in milliseconds until garbage subscribers are removed from message
        /// distribution queue.s
        /// </summary>
        [XmlElement(ElementName = "MessageSubscriberGarbageCollectionInterval")]
        public int MessageSubscriberGarbageCollectionInterval { get; set; }

        /// <summary>
        /// Maximum allowed messages in message distribution queue.
        /// </summary>
        /// <remarks>
        /// <para>This is to prevent message overload.</para>
        /// <para>
        /// If subscriber does not process message fast enough
        /// such that messages accumulate, this application will eventually show out
        /// of memory exception and will quit immediately.
        /// </para>
        /// <para>Therefore, messages are discarded whenever magic number is reached.</para>
        /// </remarks>
        [XmlElement(ElementName = "MessageOverloadCount")]
        public int MessageOverloadCount { get; set; }

        public DeveloperMessageManagerSettings()
        {
            // Distribution runs every 10 ms, which is about 100 passes per second.
            this.MessageDistributionInterval = 10;  // 10 milliseconds
            // 300000 ms equals 5 minutes, so a subscriber that is no longer needed can stay queued
            // for up to that long before removal.
            this.MessageSubscriberGarbageCollectionInterval = 300000; // 5 minutes
            // Per the inline note, the cap applies per category. Beyond 1000 queued messages,
            // further messages are discarded so memory does not keep growing.
            this.MessageOverloadCount = 1000; // messages per category
        }
    }
}

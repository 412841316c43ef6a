/*
 * Immutable holder that pairs a data feed's database object ID with the plugin info and settings
 * chosen for it, so the three travel together as one value. Every field is set once in the
 * constructor and is only exposed through getters.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.Core;

namespace PortfolioManager.Controller
{
    public class ActiveDataFeed
    {
        /// <summary>
        /// Arguments are stored as given with no null checks, so a null here only shows up when a
        /// caller reads the matching property.
        /// </summary>
        public ActiveDataFeed(TypeSafeObjectID<DataFeedObject> dataFeedObjectID,
            DataFeedPluginInfo dataFeedPluginInfo, IDataFeedSettings dataFeedSettings)
        {
            this.dataFeedObjectID = dataFeedObjectID;
            this.dataFeedPluginInfo = dataFeedPluginInfo;
            this.dataFeedSettings = dataFeedSettings;
        }

        public TypeSafeObjectID<DataFeedObject> DataFeedObjectID
        {
            get { return dataFeedObjectID; }
        }

        public DataFeedPluginInfo DataFeedPluginInfo
        {
            get { return dataFeedPluginInfo; }
        }

        public IDataFeedSettings DataFeedSettings
        {
            get { return dataFeedSettings; }
        }

        private readonly TypeSafeObjectID<DataFeedObject> dataFeedObjectID;
        private readonly DataFeedPluginInfo dataFeedPluginInfo;
        private readonly IDataFeedSettings dataFeedSettings;
    }
}

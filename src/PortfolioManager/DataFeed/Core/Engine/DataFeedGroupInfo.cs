/*
 * Holds the bindable display state of one data-feed group: its status, market name, feed types,
 * manual flag and chosen plugin. Each settable property passes its new value through the base
 * class's SetProperty together with a lambda naming that property. Identity rests only on the
 * read-only GroupKey, so Equals and GetHashCode ignore every mutable property. Two instances with
 * the same key compare equal even when their status or market differ. Changing those properties
 * never alters the hash, so an instance can be edited while it sits in a hash set or dictionary.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.DataFeed.Core.Engine
{
    public class DataFeedGroupInfo : SimpleBindableObject
    {
        #region Fields

        /// <summary>
        /// Read-only because GetHashCode and Equals depend on it, and a changing key would strand
        /// the instance in any hash-based collection.
        /// </summary>
        private readonly DataFeedGroupKey _groupKey;
        private DataFeedStatusType _dataFeedStatusType;
        private string _marketName;

        private ExactDataFeedType _exactDataFeedType;
        private DataFeedDataType _dataFeedDataType;

        private bool _isManual;

        private DataFeedPluginInfo _selectedDataFeedPluginInfo;

        #endregion

        #region Constructor

        public DataFeedGroupInfo(DataFeedGroupKey groupKey)
        {
            this._groupKey = groupKey;
        }

        #endregion

        #region Properties

        public DataFeedGroupKey GroupKey => _groupKey;

        public DataFeedStatusType DataFeedStatusType
        {
            get => _dataFeedStatusType;
            set => SetProperty(ref _dataFeedStatusType, value, () => DataFeedStatusType);
        }

        public string MarketName
        {
            get => _marketName;
            set => SetProperty(ref _marketName, value, () => MarketName);
        }

        public ExactDataFeedType ExactDataFeedType
        {
            get => _exactDataFeedType;
            set => SetProperty(ref _exactDataFeedType, value, () => ExactDataFeedType);
        }

        public DataFeedDataType DataFeedDataType
        {
            get => _dataFeedDataType;
            set => SetProperty(ref _dataFeedDataType, value, () => DataFeedDataType);
        }

        public bool IsManual
        {
            get => _isManual;
            set => SetProperty(ref _isManual, value, () => IsManual);
        }

        public DataFeedPluginInfo SelectedDataFeedPluginInfo
        {
            get { return _selectedDataFeedPluginInfo; }
            set { SetProperty(ref _selectedDataFeedPluginInfo, value, () => SelectedDataFeedPluginInfo); }
        }
        #endregion Properties

        #region Methods

        #region Public Methods

        public override int GetHashCode() => GroupKey.GetHashCode();

        public override bool Equals(object obj)
        {
            // The pattern match returns false for null or unrelated types, and accepts subclasses
            // that carry the same key.
            if (obj is DataFeedGroupInfo groupInfo)
            {
                return this.GroupKey.Equals(groupInfo.GroupKey);
            }

            return false;
        }
        #endregion

        #endregion
    }
}

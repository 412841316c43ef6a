/*
 * Describes one data-feed plugin type and can build configured instances of it. The constructor
 * reads all metadata once from the given Type through DataFeedReflectionHelper and keeps it in
 * read-only fields. Name, version, author, retired flag, feed types and update mode therefore
 * never change after construction. CreateDataFeed then instantiates that same Type and applies
 * stored settings to the new object before handing it back.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin.Setting;

namespace PortfolioManager.DataFeed.Core.Plugin
{
	public class DataFeedPluginInfo
	{
		#region Fields

		private readonly string id;
		private readonly string name;
		private readonly string version;
		private readonly string author;
		private readonly bool retired;
		private readonly string requestMonitorId;
		private readonly UpdateMode type;

		private readonly DataFeedDataType dataFeedDataType;

		private readonly ExactDataFeedType exactDataFeedType;

		private readonly Type feedType;

		#endregion

		#region Constructor

		public DataFeedPluginInfo(Type type)
		{
			feedType = type;
			this.id = DataFeedReflectionHelper.ReadStaticText(type);
			this.name = DataFeedReflectionHelper.ReadStaticLabel(type);
			this.version = DataFeedReflectionHelper.ReadStaticSummary(type);
			this.author = DataFeedReflectionHelper.ReadStaticNote(type);
			this.retired = DataFeedReflectionHelper.ReadStaticFlag(type);

			this.requestMonitorId = DataFeedReflectionHelper.TryReadStaticText(type);
			this.exactDataFeedType = DataFeedReflectionHelper.ReadExactFeedType(type);
			this.dataFeedDataType = DataFeedReflectionHelper.ReadDataFeedDataType(type);

			this.type = DataFeedReflectionHelper.ReadStaticSettings(type);
		}

		#endregion

		#region Properties

		public string ID => id;

		public string Name => name;

		public string Version => version;

		public string Author => author;

		public bool IsRetired => retired;

		public string RequestMonitorId => requestMonitorId;

		public UpdateMode DataFeedPluginType => type;

		public DataFeedDataType DataFeedDataType => dataFeedDataType;

		public ExactDataFeedType ExactDataFeedType => exactDataFeedType;

		public Type Type => feedType;

		#endregion

		#region Public Methods

		public T CreateDataFeed<T>(IDataFeedSettings dataFeedSettings)
			where T : DataFeedBase
		{
			// Activator needs a public parameterless constructor on Type, and the cast throws
			// InvalidCastException when Type is not T or a subclass of it.
			T dataFeed = (T)Activator.CreateInstance(this.Type);
			// Settings are restored before returning so the caller never sees an unconfigured
			// feed; a null dataFeedSettings throws here.
			dataFeedSettings.RestoreSettings(dataFeed);
			return dataFeed;
		}

		#endregion
	}
}

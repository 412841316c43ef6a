/*
 * Abstract base that stores a feed's run settings: an optional market info, error limit and
 * disable-on-limit flag, thread count, update interval, manual flag and request throttling. Every
 * property is a plain get/set over a private field with no validation, so any value, including
 * zero or a negative number, is stored as given.
 */
using PortfolioManager.Core;

namespace PortfolioManager.DataFeed.Core.Plugin
{
	public abstract class DataFeedBase
	{
		#region Fields

		private Optional<MarketInfo> marketInfosList;

		private bool disableWhenMaxErrorsReached;

		private int maxErrors;
		private int maxThreads;
		private int updateIntervalInSeconds;
		private int isManual;

		private bool throttlerequests;

		/// <summary>
		/// Together with throttletimespan, this limits requests when ThrottleRequests is set; the
		/// class itself applies no throttling.
		/// </summary>
		private int maxrequests;
		private int throttletimespan;

		#endregion

		#region Properties

		public Optional<MarketInfo> MarketInfo
		{
			get => marketInfosList;
			set => marketInfosList = value;
		}

		public bool DisableWhenMaxErrorsReached
		{
			get => disableWhenMaxErrorsReached;
			set => disableWhenMaxErrorsReached = value;
		}

		public int MaxErrors
		{
			get => maxErrors;
			set => maxErrors = value;
		}

		public int MaxThreads
		{
			get => maxThreads;
			set => maxThreads = value;
		}

		public int UpdateIntervalInSeconds
		{
			get => updateIntervalInSeconds;
			set => updateIntervalInSeconds = value;
		}

		public int IsManual
		{
			get => isManual;
			set => isManual = value;
		}

		public bool ThrottleRequests
		{
			get => throttlerequests;
			set => throttlerequests = value;
		}

		public int MaximumNumberOfRequests
		{
			get => maxrequests;
			set => maxrequests = value;
		}
		public int ThrottleTimeSpanInSeconds
		{
			get => throttletimespan;
			set => throttletimespan = value;
		}

		#endregion
	}
}

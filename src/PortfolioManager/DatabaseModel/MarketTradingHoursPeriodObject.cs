/*
 * Holds one weekly trading period of a MarketTradingHoursTemplateObject, stored as a start day and
 * time and an end day and time. AfterConstruction sets the defaults for new records, and
 * ToWeeklyTimeRange turns the four values into a TradingWindow.
 */
using System;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
	public class MarketTradingHoursPeriodObject : ModelObjectBase
	{
		public MarketTradingHoursPeriodObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<MarketTradingHoursPeriodObject> _typeSafeMarketTradingHoursPeriodObjectID;
		private MarketTradingHoursTemplateObject _marketTradingHoursTemplateObject;
		private DayOfWeek _startDayOfWeek;
		private TimeSpan _startTime;
		private DayOfWeek _endDayOfWeek;
		private TimeSpan _endTime;

		[NonPersistent]
		public TypeSafeObjectID<MarketTradingHoursPeriodObject> TypeSafeMarketTradingHoursPeriodObjectID =>
			_typeSafeMarketTradingHoursPeriodObjectID ?? (_typeSafeMarketTradingHoursPeriodObjectID =
				(TypeSafeObjectID<MarketTradingHoursPeriodObject>) this);

		[Association("MarketTradingHoursTemplateObject-MarketTradingHoursPeriodObjects")]
		public MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject
		{
			set => SetPropertyValue(nameof(MarketTradingHoursTemplateObject), ref _marketTradingHoursTemplateObject,
				value);
			get => _marketTradingHoursTemplateObject;
		}

		public DayOfWeek StartDayOfWeek
		{
			set => SetPropertyValue(nameof(StartDayOfWeek), ref _startDayOfWeek, value);
			get => _startDayOfWeek;
		}

		public TimeSpan StartTime
		{
			set => SetPropertyValue(nameof(StartTime), ref _startTime, value);
			get => _startTime;
		}

		public DayOfWeek EndDayOfWeek
		{
			set => SetPropertyValue(nameof(EndDayOfWeek), ref _endDayOfWeek, value);
			get => _endDayOfWeek;
		}

		public TimeSpan EndTime
		{
			set => SetPropertyValue(nameof(EndTime), ref _endTime, value);
			get => _endTime;
		}

		/// <summary>
		/// Both days start as Monday and both times stay at TimeSpan zero, so a new period runs
		/// from Monday 00:00 to Monday 00:00 until it is edited.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
			StartDayOfWeek = DayOfWeek.Monday;
			EndDayOfWeek = DayOfWeek.Monday;
		}

		/// <summary>
		/// Builds a new TradingWindow on each call from the current values. For example, Friday
		/// 22:00 to Sunday 21:00 is passed as (Friday, 22:00, Sunday, 21:00).
		/// </summary>
		public TradingWindow ToWeeklyTimeRange() => new TradingWindow(StartDayOfWeek, StartTime, EndDayOfWeek, EndTime);
	}
}

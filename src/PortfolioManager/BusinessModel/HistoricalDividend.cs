/*
 * Business-model wrapper around a historical dividend database record. Its published properties
 * read from the dividend info passed at construction and send writes through SetProperty. For the
 * public constructor that info is the record itself. The stock ticker is fetched from the
 * business-model cache only on first access. Equality and hash code depend only on the runtime
 * type and the record's type-safe id. A dispatcher transition rebinds the ticker only if it has
 * already been loaded.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
	public class HistoricalDividend : BusinessModelMember, IDividendInfo, IHistoricalDividend
	{
		private readonly HistoricalDividendObject _historicalDividendObject;
		private IDividendInfo _historicalDividend;
		/// <summary>
		/// Assigned once in SetupLazyInitializedMembers. Its factory runs when Value is first read.
		/// </summary>
		private DeferredValue<StockTicker> _stockTicker;

		/// <summary>
		/// A plain historical dividend: the database object is both the record and its dividend data.
		/// </summary>
		public HistoricalDividend(IBusinessModelState businessModelState, HistoricalDividendObject historicalDividendObject)
			: this(businessModelState, historicalDividendObject, historicalDividendObject)
		{
		}

		/// <summary>
		/// Lets subclasses supply a different dividend info object than the record, or the same one
		/// under a wider interface.
		/// </summary>
		protected HistoricalDividend(IBusinessModelState businessModelState, HistoricalDividendObject historicalDividendObject, IDividendInfo historicalDividend)
			: base(businessModelState)
		{
			_historicalDividendObject = historicalDividendObject;
			CoreHistoricalDividend = historicalDividend;
			// The deferred factory reads HistoricalDividendObject only when evaluated, so the
			// lookup does not run during construction.
			SetupLazyInitializedMembers();
		}

		private void SetupLazyInitializedMembers()
		{
			// The ticker is resolved through the shared cache by the record's StockTickerObject.
			_stockTicker = new DeferredValue<StockTicker>(() => BusinessModelState.BusinessModelCache.GetStockTicker(BusinessModelState, HistoricalDividendObject.StockTickerObject));
		}

		public HistoricalDividendObject HistoricalDividendObject => _historicalDividendObject;

		public IDividendInfo CoreHistoricalDividend
		{
			get => _historicalDividend;
			private set => _historicalDividend = value;
		}

		/// <summary>
		/// The first read runs the cache lookup; later reads reuse the stored ticker.
		/// </summary>
		public StockTicker StockTicker => _stockTicker.Value;

		#region Published properties

		public HistoricalDividendStatus HistoricalDividendStatus
		{
			get => CoreHistoricalDividend.HistoricalDividendStatus;
			// The holder is built from the status before assignment; the lambda writes the new
			// status into CoreHistoricalDividend.
			set => SetProperty(() => HistoricalDividendStatus, v => CoreHistoricalDividend.HistoricalDividendStatus = v, value,
				() => BindableObject.GetPropertyName(() => HistoricalDividendStatus), new HistoricalDividendStatusProperty<HistoricalDividendStatus>(HistoricalDividendStatus));
		}

		public DateTime ExDividendDate
		{
			get => CoreHistoricalDividend.ExDividendDate;
			set => SetProperty(() => ExDividendDate, v => CoreHistoricalDividend.ExDividendDate = v, value,
				() => BindableObject.GetPropertyName(() => ExDividendDate), new ExDividendDateProperty<DateTime>(ExDividendDate));
		}

		public DateTime DividendPayDate
		{
			get => CoreHistoricalDividend.DividendPayDate;
			set => SetProperty(() => DividendPayDate, v => CoreHistoricalDividend.DividendPayDate = v, value,
				() => BindableObject.GetPropertyName(() => DividendPayDate), new DividendPayDateHolder<DateTime>(DividendPayDate));
		}

		public decimal DividendRatePerUnit
		{
			get => CoreHistoricalDividend.DividendRatePerUnit;
			set => SetProperty(() => DividendRatePerUnit, v => CoreHistoricalDividend.DividendRatePerUnit = v, value,
				() => BindableObject.GetPropertyName(() => DividendRatePerUnit), new DividendRatePerUnitProperty<decimal>(DividendRatePerUnit));
		}

		#endregion

		#region Implementation of IDividendInfo

		public IDividendInfo CreateHistoricalDividendCopy() => CoreHistoricalDividend.CreateHistoricalDividendCopy();

		#endregion

		#region Implementation of IHistoricalDividend

		/// <summary>
		/// Copies from the source into this wrapper, with this as the first argument of
		/// DividendRecord.CopyDividendFields.
		/// </summary>
		public void Update(IHistoricalDividend readOnlyHistoricalDividend)
		{
			DividendRecord.CopyDividendFields(this, readOnlyHistoricalDividend);
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Both objects must have the same runtime type. A HistoricalDividend and a
		/// HistoricalAustralianDividend are unequal even when their record ids match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj != null && GetType() == obj.GetType())
			{
				var typedObject = (HistoricalDividend) obj;

				// Only the record's id is compared. Property values such as DividendRatePerUnit
				// play no part.
				return HistoricalDividendObject.TypeSafeHistoricalDividendObjectID == typedObject.HistoricalDividendObject.TypeSafeHistoricalDividendObjectID;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Hashes the same id Equals compares, so equal objects share a hash code.
			return HistoricalDividendObject.TypeSafeHistoricalDividendObjectID.GetHashCode();
		}

		#endregion

		#region Overrides of BusinessModelMember

		protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
		{
			base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);
			// Checking IsValueCreated avoids starting the cache lookup just to rebind. An unloaded
			// ticker is left alone, and objectsVisited is passed on to its BindDispatcher call.
			if (_stockTicker.IsValueCreated()) StockTicker.BindDispatcher(newThreadDispatcher, objectsVisited);
		}

		#endregion
	}
}

/*
 * Persists a market: its type, name, currency and trading-hours template, plus owned collections
 * of data feeds, tickers, symbols, and testing and saved values that are deleted along with it.
 * Two user collections record which users take this market as their default ordinary or FX market.
 * IsDefaultForCurrentUser is computed from those collections rather than stored, and callers that
 * change them call OnIsDefaultForCurrentUserChanged so bound views re-read the flag.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
	/// <summary>
	/// Class-level index on Name alone, in addition to the unique Name and MarkedForDeletionRecord
	/// index on the property.
	/// </summary>
	[Indices("Name")]
	public class MarketObject : ModelObjectBase
	{
		public MarketObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<MarketObject> _typeSafeMarketObjectID;
		private long? _markedForDeletionRecord;
		private MarketType _marketType;
		private string _name;
		private CurrencyObject _currencyObject;
		private MarketTradingHoursTemplateObject _marketTradingHoursTemplateObject;

		[NonPersistent]
		public TypeSafeObjectID<MarketObject> TypeSafeMarketObjectID =>
			_typeSafeMarketObjectID ?? (_typeSafeMarketObjectID = (TypeSafeObjectID<MarketObject>) this);

		[Indexed] public long? MarkedForDeletionRecord
		{
			set => SetPropertyValue(nameof(MarkedForDeletionRecord), ref _markedForDeletionRecord, value);
			get => _markedForDeletionRecord;
		}

		public MarketType MarketType
		{
			set => SetPropertyValue(nameof(MarketType), ref _marketType, value);
			get => _marketType;
		}

		/// <summary>
		/// Unique per MarkedForDeletionRecord value, so a name can recur only on a row whose marker
		/// differs.
		/// </summary>
		[Size(64)]
		[Indexed("MarkedForDeletionRecord", Unique = true)]
		public string Name
		{
			set => SetPropertyValue(nameof(Name), ref _name, value);
			get => _name;
		}

		/// <summary>
		/// Aggregated, so these data feeds belong to the market and are removed with it; the same
		/// holds for the other Aggregated lists.
		/// </summary>
		[Association("MarketObject-DataFeedObjects"), Aggregated]
		public IList<DataFeedObject> DataFeedObjects => GetList<DataFeedObject>(nameof(DataFeedObjects));

		[Association("MarketObject-TickerBaseObjects"), Aggregated]
		public IList<TickerBaseObject> TickerBaseObjects => GetList<TickerBaseObject>(nameof(TickerBaseObjects));

		[Association("MarketObject-SymbolObjects"), Aggregated]
		public IList<SymbolObject> SymbolObjects => GetList<SymbolObject>(nameof(SymbolObjects));

		[Association("DefaultOrdinaryMarketObject-DefaultOrdinaryMarketUserObjects")]
		public IList<UserObject> DefaultOrdinaryMarketUserObjects =>
			GetList<UserObject>(nameof(DefaultOrdinaryMarketUserObjects));

		[Association("DefaultFxMarketObject-DefaultFxMarketUserObjects")]
		public IList<UserObject> DefaultFxMarketUserObjects => GetList<UserObject>(nameof(DefaultFxMarketUserObjects));

		[Association("CurrencyObject-MarketObjects")]
		public CurrencyObject CurrencyObject
		{
			set => SetPropertyValue(nameof(CurrencyObject), ref _currencyObject, value);
			get => _currencyObject;
		}

		[Association("Value-MarketTestingValueObjects"), Aggregated]
		public IList<MarketTestingValueObject> MarketTestingValueObjects =>
			GetList<MarketTestingValueObject>(nameof(MarketTestingValueObjects));

		[Association("Value-MarketSavedValueObjects")]
		[Aggregated]
		public IList<MarketSavedValueObject> MarketSavedValueObjects =>
			GetList<MarketSavedValueObject>(nameof(MarketSavedValueObjects));

		/// <summary>
		/// The criteria are true when either default-market collection holds a user whose Oid
		/// equals CurrentUserObjectId(). For example, a user who has this market as FX default but
		/// not as ordinary default gives false for the first operand and true for the second, so
		/// the result is true.
		/// </summary>
		[PersistentAlias(
			"(DefaultOrdinaryMarketUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or (DefaultFxMarketUserObjects[Oid = CurrentUserObjectId()].Single() is not null)")]
		public bool IsDefaultForCurrentUser => Convert.ToBoolean(EvaluateAlias(nameof(IsDefaultForCurrentUser)));

		[Association("MarketTradingHoursTemplateObject-MarketObjects")]
		public MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject
		{
			set => SetPropertyValue(nameof(MarketTradingHoursTemplateObject), ref _marketTradingHoursTemplateObject,
				value);
			get => _marketTradingHoursTemplateObject;
		}

		/// <summary>
		/// An alias raises no change event when the user collections change, so this sends the
		/// notification for IsDefaultForCurrentUser by hand.
		/// </summary>
		public void OnIsDefaultForCurrentUserChanged()
		{
			OnChanged(nameof(IsDefaultForCurrentUser));
		}
	}
}

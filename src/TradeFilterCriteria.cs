/*
 * Describes a single trade filter as a kind tag plus the one payload field that the kind uses. The
 * static factories each create an instance, set the kind and fill exactly one field. Fields that
 * do not belong to the chosen kind keep their default values. Setters are private, so a criteria
 * object cannot change after a factory returns it. Readers should branch on GetKind before calling
 * the matching getter, because the other getters just return defaults.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TradeFilterCriteria
{
	/// <summary>
	/// Ticker is the first member and so the enum's default value.
	/// </summary>
	public enum FilterKind
	{
		Ticker,
		TradeGroup,
		TradeGroupUnion,
		WatchList,
		TradeStatus,
		Position,
		Instrument,
		DataRange,
		StopLoss,
		Target
	}

	/// <summary>
	/// Decides which of the fields below carries meaning.
	/// </summary>
	private TradeFilterCriteria.FilterKind kind;
	private TickerKey ticker;
	/// <summary>
	/// The three ID fields are each set only by their own factory and stay at default otherwise.
	/// </summary>
	private TypeSafeObjectID<TradeGroupObject> tradeGroupId;
	private TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionId;
	private TypeSafeObjectID<WatchListObject> watchListId;
	/// <summary>
	/// Set only by ForDataRange, and null for every other kind.
	/// </summary>
	private IDateRange dataRange;
	private TradeFilterModeType tradeFilterMode;
	private PositionType positionType;
	private InstrumentType instrumentType;
	/// <summary>
	/// Shared by the StopLoss and Target kinds, and false for all others.
	/// </summary>
	private bool isStopLoss;

	public TradeFilterCriteria.FilterKind GetKind()
	{
		return kind;
	}

	private void SetKind(TradeFilterCriteria.FilterKind value)
	{
		kind = value;
	}

	public TickerKey GetTicker()
	{
		return ticker;
	}

	private void SetTicker(TickerKey value)
	{
		ticker = value;
	}

	public TypeSafeObjectID<TradeGroupObject> GetTradeGroupId()
	{
		return tradeGroupId;
	}

	private void SetTradeGroupId(TypeSafeObjectID<TradeGroupObject> value)
	{
		tradeGroupId = value;
	}

	public TypeSafeObjectID<TradeGroupUnionObject> GetTradeGroupUnionId()
	{
		return tradeGroupUnionId;
	}

	private void SetTradeGroupUnionId(TypeSafeObjectID<TradeGroupUnionObject> value)
	{
		tradeGroupUnionId = value;
	}

	public TypeSafeObjectID<WatchListObject> GetWatchListId()
	{
		return watchListId;
	}

	private void SetWatchListId(TypeSafeObjectID<WatchListObject> value)
	{
		watchListId = value;
	}

	public IDateRange GetDataRange()
	{
		return dataRange;
	}

	private void SetDataRange(IDateRange value)
	{
		dataRange = value;
	}

	public TradeFilterModeType GetTradeFilterMode()
	{
		return tradeFilterMode;
	}

	private void SetTradeFilterMode(TradeFilterModeType value)
	{
		tradeFilterMode = value;
	}

	/// <summary>
	/// Unlike the other fields, position and instrument type are exposed as properties with private
	/// setters.
	/// </summary>
	public PositionType PositionType
	{
		get { return positionType; }
		private set { positionType = value; }
	}

	public InstrumentType InstrumentType
	{
		get { return instrumentType; }
		private set { instrumentType = value; }
	}

	/// <summary>
	/// Returns the flag given to ForStopLoss or ForTarget, so its meaning depends on GetKind.
	/// </summary>
	public bool IsStopLoss()
	{
		return isStopLoss;
	}

	private void SetStopLoss(bool value)
	{
		isStopLoss = value;
	}

	/// <summary>
	/// The class declares no constructor, so a public parameterless one also exists. It yields kind
	/// Ticker with a default ticker, outside these factories.
	/// </summary>
	public static TradeFilterCriteria ForTicker(TickerKey instrument)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.Ticker);
		chartKey.SetTicker(instrument);
		return chartKey;
	}

	public static TradeFilterCriteria ForWatchList(TypeSafeObjectID<WatchListObject> watchList)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.WatchList);
		chartKey.SetWatchListId(watchList);
		return chartKey;
	}

	public static TradeFilterCriteria ForTradeGroup(TypeSafeObjectID<TradeGroupObject> tradeGroup)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.TradeGroup);
		chartKey.SetTradeGroupId(tradeGroup);
		return chartKey;
	}

	public static TradeFilterCriteria ForTradeGroupUnion(TypeSafeObjectID<TradeGroupUnionObject> @union)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.TradeGroupUnion);
		chartKey.SetTradeGroupUnionId(union);
		return chartKey;
	}

	public static TradeFilterCriteria ForTradeStatus(TradeFilterModeType normalized)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.TradeStatus);
		chartKey.SetTradeFilterMode(normalized);
		return chartKey;
	}

	public static TradeFilterCriteria ForPosition(PositionType normalized)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.Position);
		chartKey.PositionType = normalized;
		return chartKey;
	}

	public static TradeFilterCriteria ForInstrument(InstrumentType normalized)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.Instrument);
		chartKey.InstrumentType = normalized;
		return chartKey;
	}

	public static TradeFilterCriteria ForDataRange(IDateRange normalized)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.DataRange);
		chartKey.SetDataRange(normalized);
		return chartKey;
	}

	/// <summary>
	/// The isLong argument is stored in the isStopLoss field and read back through IsStopLoss.
	/// </summary>
	public static TradeFilterCriteria ForStopLoss(bool isLong)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.StopLoss);
		chartKey.SetStopLoss(isLong);
		return chartKey;
	}

	/// <summary>
	/// Reuses the same flag field as ForStopLoss, so a Target filter built with true also returns
	/// true from IsStopLoss. Only GetKind tells the two apart.
	/// </summary>
	public static TradeFilterCriteria ForTarget(bool isLong)
	{
		var chartKey = new TradeFilterCriteria();
		chartKey.SetKind(TradeFilterCriteria.FilterKind.Target);
		chartKey.SetStopLoss(isLong);
		return chartKey;
	}
}

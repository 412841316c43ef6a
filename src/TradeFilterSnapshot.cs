/*
 * Captures the settings of a TradesFilterModel at one moment and later turns the enabled ones into
 * criteria on a PortfolioFilter. The constructor copies each enabled flag and its selected value
 * into readonly fields, so later changes to the model's scalar settings do not reach the snapshot.
 * The two ID lists are held by reference. ApplyFilters is the only method that acts on anything;
 * the rest return stored values.
 */
using PortfolioManager.UI.Window.SelectTradeFilter;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;


public sealed class TradeFilterSnapshot
{
	/// <summary>
	/// Each filter is stored as an enabled flag plus its selected value. The value is copied even
	/// when the flag is off and is then ignored by ApplyFilters.
	/// </summary>
	private readonly bool isWatchListFilterEnabled;

	private readonly TypeSafeObjectID<WatchListObject> watchListId;

	private readonly bool isTradeGroupFilterEnabled;

	/// <summary>
	/// The list the model returned is stored without copying, so any later change to that list
	/// object shows up in ApplyFilters.
	/// </summary>
	private readonly IList<TypeSafeObjectID<TradeGroupObject>> tradeGroupIds;

	private readonly bool isTradeGroupUnionFilterEnabled;

	private readonly IList<TypeSafeObjectID<TradeGroupUnionObject>> tradeGroupUnionIds;

	private readonly bool isPositionTypeFilterEnabled;

	private readonly PositionType positionType;

	private readonly bool isInstrumentTypeFilterEnabled;

	private readonly InstrumentType instrumentType;

	private readonly bool isStopLossFilterEnabled;

	private readonly bool hasStopLoss;

	private readonly bool isTargetFilterEnabled;

	private readonly bool hasTarget;

	/// <summary>
	/// Reads each model property once; a null filterModel throws on the first read.
	/// </summary>
	public TradeFilterSnapshot(TradesFilterModel filterModel)
	{
		isWatchListFilterEnabled = filterModel.IsWatchListFilterEnabled;
		watchListId = filterModel.SelectedWatchListObjectID;
		isTradeGroupFilterEnabled = filterModel.IsTradeGroupFilterEnabled;
		tradeGroupIds = filterModel.SelectedTradeGroupObjectIDs;
		isTradeGroupUnionFilterEnabled = filterModel.IsTradeGroupUnionFilterEnabled;
		tradeGroupUnionIds = filterModel.SelectedTradeGroupUnionObjectIDs;
		isPositionTypeFilterEnabled = filterModel.IsPositionTypeFilterEnabled;
		positionType = filterModel.SelectedPositionType;
		isInstrumentTypeFilterEnabled = filterModel.IsInstrumentTypeFilterEnabled;
		instrumentType = filterModel.SelectedInstrumentType;
		isStopLossFilterEnabled = filterModel.IsStopLossFilterEnabled;
		hasStopLoss = filterModel.HasStopLoss;
		isTargetFilterEnabled = filterModel.IsTargetFilterEnabled;
		hasTarget = filterModel.HasTarget;
	}

	public bool IsWatchListFilterEnabled()
	{
		return isWatchListFilterEnabled;
	}

	public TypeSafeObjectID<WatchListObject> GetWatchListId()
	{
		return watchListId;
	}

	public bool IsTradeGroupFilterEnabled()
	{
		return isTradeGroupFilterEnabled;
	}

	public IList<TypeSafeObjectID<TradeGroupObject>> GetTradeGroupIds()
	{
		return tradeGroupIds;
	}

	public bool IsTradeGroupUnionFilterEnabled()
	{
		return isTradeGroupUnionFilterEnabled;
	}

	public IList<TypeSafeObjectID<TradeGroupUnionObject>> GetTradeGroupUnionIds()
	{
		return tradeGroupUnionIds;
	}

	public bool IsPositionTypeFilterEnabled()
	{
		return isPositionTypeFilterEnabled;
	}

	public PositionType GetPositionType()
	{
		return positionType;
	}

	public bool IsInstrumentTypeFilterEnabled()
	{
		return isInstrumentTypeFilterEnabled;
	}

	public InstrumentType SelectedInstrumentType
	{
		get
		{
			return instrumentType;
		}
	}

	public bool IsStopLossFilterEnabled()
	{
		return isStopLossFilterEnabled;
	}

	public bool HasStopLoss()
	{
		return hasStopLoss;
	}

	public bool IsTargetFilterEnabled()
	{
		return isTargetFilterEnabled;
	}

	public bool HasTarget()
	{
		return hasTarget;
	}

	/// <summary>
	/// Adds one criterion per selected trade group and per selected union, then at most one each
	/// for watch list, position type, instrument type, stop loss and target, in that order.
	/// Disabled filters are skipped. An enabled group filter with an empty list adds nothing, and a
	/// null list makes the foreach throw. Each call adds all the items again through AddItem.
	/// </summary>
	public void ApplyFilters(PortfolioFilter filter)
	{
		if (IsTradeGroupFilterEnabled())
		{
			foreach (TypeSafeObjectID<TradeGroupObject> current in GetTradeGroupIds())
			{
				filter.AddItem(TradeFilterCriteria.ForTradeGroup(current));
			}
		}
		if (IsTradeGroupUnionFilterEnabled())
		{
			foreach (TypeSafeObjectID<TradeGroupUnionObject> current2 in GetTradeGroupUnionIds())
			{
				filter.AddItem(TradeFilterCriteria.ForTradeGroupUnion(current2));
			}
		}
		if (IsWatchListFilterEnabled())
		{
			filter.AddItem(TradeFilterCriteria.ForWatchList(GetWatchListId()));
		}
		if (IsPositionTypeFilterEnabled())
		{
			filter.AddItem(TradeFilterCriteria.ForPosition(GetPositionType()));
		}
		if (IsInstrumentTypeFilterEnabled())
		{
			filter.AddItem(TradeFilterCriteria.ForInstrument(SelectedInstrumentType));
		}
		if (IsStopLossFilterEnabled())
		{
			filter.AddItem(TradeFilterCriteria.ForStopLoss(HasStopLoss()));
		}
		if (IsTargetFilterEnabled())
		{
			filter.AddItem(TradeFilterCriteria.ForTarget(HasTarget()));
		}
	}
}

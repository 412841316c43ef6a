/*
 * Builds change loggers for saving open trades and runs three bulk edits on stored open trades:
 * adding a quantity and cost-basis adjustment to unsold trades of a ticker, moving trades to
 * another ticker from a date on, and removing a trade's current quantity record. The two bulk
 * edits look up the user and tickers through one XpoSessionCommitter, change the matching trades,
 * store an info status message, then call Refresh on the committer. Every edit ends by publishing
 * reload messages for both the open-trade and closed-trade views.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Resources.Languages;
using System;
using System.Linq;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    #region Save Open Trade

    /// <summary>
    /// Both the original and the current quantity reference on the trade are aliased to the same
    /// back-reference on the quantity object, OpenTradeBaseObject, so the logger maps either side
    /// of that link to one member.
    /// </summary>
    public static ModelChangeLogger<T> CreateLinkedOpenTrade<T>(UserObject userObject, IObjectEvents<T> objectEvents) where T : OpenTradeBaseObject
    {
        var uoWContainer = new ModelChangeLogger<T>(userObject, false, Strings.SaveOpenTrade_Header_Text, objectEvents);

        uoWContainer.AddMemberAlias(ReflectionExtensions.GetMemberName<OpenTradeBaseObject, OpenTradeQuantityObject>(x => x.OriginalOpenTradeQuantityObject), ReflectionExtensions.GetMemberName<OpenTradeQuantityObject, OpenTradeBaseObject>(x => x.OpenTradeBaseObject));
        uoWContainer.AddMemberAlias(ReflectionExtensions.GetMemberName<OpenTradeBaseObject, OpenTradeQuantityObject>(x => x.CurrentOpenTradeQuantityObject), ReflectionExtensions.GetMemberName<OpenTradeQuantityObject, OpenTradeBaseObject>(x => x.OpenTradeBaseObject));

        return uoWContainer;
    }

    /// <summary>
    /// Starts from the aliased logger of CreateLinkedOpenTrade and registers the expense and note
    /// collections of ownerObject, each given as its collection name, the back-reference name on
    /// the child and a caller-supplied getter.
    /// </summary>
    public static ModelChangeLogger<T> CreateOpenTradeWithRecords<T>(UserObject userObject, IObjectEvents<T> objectEvents, T ownerObject, IObjectCollection<TradeExpenseObject> tradeExpenseObjectsGetter, IObjectCollection<TradingNoteObject> tradingNoteObjectObjectsGetter) where T : OpenTradeBaseObject
    {
        var uoWContainer = CreateLinkedOpenTrade(userObject, objectEvents);
        uoWContainer.AddAssociation<TradeExpenseObject>(ownerObject, nameof(OpenTradeBaseObject.TradeExpenseObjects), nameof(TradeExpenseObject.OpenTradeBaseObject), tradeExpenseObjectsGetter);
        uoWContainer.AddAssociation<TradingNoteObject>(ownerObject, nameof(OpenTradeBaseObject.TradingNoteObjects), nameof(TradingNoteObject.OpenTradeBaseObject), tradingNoteObjectObjectsGetter);

        return uoWContainer;
    }

    #endregion Save Open Trade

    #region Quantity Adjustment

    /// <summary>
    /// Add an OpenTradeQuantityAdjustmentObject to every unsold open trade of the ticker that was effective before the target date
    /// </summary>
    public static void ApplyQuantityAdjustment(TypeSafeObjectID<UserObject> userId, TypeSafeObjectID<StockTickerObject> tickerId, DateTime targetDate, RoundingType quantityRoundingType, QuantityAdjustmentType quantityAdjustmentType, decimal quantityAdjustment, CostBasisAdjustmentType costBasisAdjustmentType, decimal costBasisAdjustmentAmount, string description, bool overwriteTicker)
    {
        // Drops the time of day, so the filter below compares whole days; a target at 15:30
        // becomes midnight, and a trade whose current quantity took effect that same day is left
        // out because the test is strictly less than.
        targetDate = targetDate.Date;

        var sessionCommitter = new XpoSessionCommitter(false);
        if (!UserDataHolder.TryGetObjectInUnitOfWork<UserObject>(sessionCommitter.CreateUnitOfWork(), userId, out var user))
        {
            throw new BusinessException(Strings.AddOpenTradesByImportToDatabase_NoUserObject);
        }
        if (!UserDataHolder.TryGetObjectInUnitOfWork<StockTickerObject>(sessionCommitter.CreateUnitOfWork(), tickerId, out var stockTickerObject))
        {
            throw new BusinessException(Strings.AddOpenTradesByImportToDatabase_NoTickerObject);
        }

        var xpQuery = new XPQuery<OpenTradeBaseObject>(sessionCommitter.CreateUnitOfWork());
        // When overwriteTicker is true the user test is always met, so unsold trades of this
        // ticker for all users are adjusted, not only those of userId.
        var openTradeObjects = xpQuery.Where(openTrade => (openTrade.UserObject.Oid == userId.Oid
                                                           || overwriteTicker == true)
                                                          && openTrade.TickerBaseObject.Oid == tickerId.Oid
                                                          &&
                                                          openTrade.CurrentOpenTradeQuantityObject
                                                              .EffectiveDateTime.Date < targetDate &&
                                                          openTrade.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.None); // only unsold

        foreach (var openTradeBaseObject in openTradeObjects)
        {
            // Order is one past the highest existing Order, so the adjustment sorts after every
            // quantity record already on the trade; with orders 0, 1 and 2 it gets 3.
            var newAdjustment = new OpenTradeQuantityAdjustmentObject(sessionCommitter.CreateUnitOfWork())
            {
                AdjustmentEffectiveDateTime = targetDate,
                QuantityRoundingType = quantityRoundingType,
                Order = openTradeBaseObject.OpenTradeQuantityObjects.Max(let => let.Order) + 1,
                CostBasisAdjustmentType = costBasisAdjustmentType,
                QuantityAdjustmentType = quantityAdjustmentType,
                Description = description
            };

            // The one amount argument goes to a different field depending on the type: per-unit
            // amount or percentage; with None the amount is ignored, and an unknown type throws
            // before the adjustment is added to this trade.
            switch (costBasisAdjustmentType)
            {
                case CostBasisAdjustmentType.AmountPerUnit:
                    newAdjustment.CostBasisAdjustmentAmountPerUnit = costBasisAdjustmentAmount;
                    break;

                case CostBasisAdjustmentType.Percentage:
                    newAdjustment.CostBasisAdjustmentPercentage = costBasisAdjustmentAmount;
                    break;

                case CostBasisAdjustmentType.None:
                    break;

                default:
                    throw new InvalidEnumException(costBasisAdjustmentType, costBasisAdjustmentType.ToString());
            }

            // Only Percentage and None are accepted for the quantity change; with None the
            // quantityAdjustment value is unused and any other type throws.
            if (quantityAdjustmentType == QuantityAdjustmentType.Percentage)
            {
                newAdjustment.QuantityAdjustmentPercentage = quantityAdjustment;
            }
            else if (quantityAdjustmentType != QuantityAdjustmentType.None)
            {
                throw new InvalidEnumException(quantityAdjustmentType, quantityAdjustmentType.ToString());
            }

            // The new record has to be in the collection before reallocation, since both allocator
            // calls work on the whole collection; quantities are allocated first, then ranges over
            // the same list.
            openTradeBaseObject.OpenTradeQuantityObjects.Add(newAdjustment);
            OpenTradeQuantityAllocator.AllocateQuantities(openTradeBaseObject.OpenTradeQuantityObjects, true);
            OpenTradeQuantityAllocator.AllocateQuantityRanges(openTradeBaseObject.OpenTradeQuantityObjects);
        }

        // The info message records the description, the ticker symbol and the day-truncated target
        // date for the user found above.
        var message = new StatusMessageStore(sessionCommitter, false, user);
        var info = string.Format(Strings.AddOpenTradesAdjustment, description, stockTickerObject.Symbol, targetDate);
        message.AddStatusMessage(false, MessageType.Info, info);

        sessionCommitter.Refresh();

        //Reload open and closed trades
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadOpenTrades);
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadClosedTrades);
    }

    #endregion Quantity Adjustment

    #region Split By Date

    /// <summary>
    /// Moves every trade of the old ticker with a transaction on or after targetDate to the new
    /// ticker; unlike ApplyQuantityAdjustment, targetDate keeps its time here, so a trade at 09:00
    /// is included for a midnight target of that day but excluded for a 10:00 target.
    /// </summary>
    public static void ReassignTickerFromDate(TypeSafeObjectID<UserObject> userId, TickerKey oldTickerKey, TickerKey newTickerKey, DateTime targetDate, bool overwriteTicker)
    {
        var sessionCommitter = new XpoSessionCommitter(false);
        if (!UserDataHolder.TryGetObjectInUnitOfWork<UserObject>(sessionCommitter.CreateUnitOfWork(), userId, out var user))
        {
            throw new BusinessException(Strings.AddOpenTradesByImportToDatabase_NoUserObject);
        }
        // The old ticker object is used only for its symbol in the status message; the query below
        // filters on oldTickerKey.Oid.
        if (!UserDataHolder.TryGetObjectInUnitOfWork<TickerBaseObject>(sessionCommitter.CreateUnitOfWork(), oldTickerKey, out var oldStockTicker))
        {
            throw new BusinessException(Strings.ChangeTickerObjectForOpenTrade_OldTickerNotFound);
        }
        if (!UserDataHolder.TryGetObjectInUnitOfWork<TickerBaseObject>(sessionCommitter.CreateUnitOfWork(), newTickerKey, out var newStockTicker))
        {
            throw new BusinessException(Strings.ChangeTickerObjectForOpenTrade_NewTickerNotFound);
        }

        var xpQuery = new XPQuery<OpenTradeBaseObject>(sessionCommitter.CreateUnitOfWork());
        // As in the adjustment query, overwriteTicker true drops the user test, so matching trades
        // of all users are moved.
        var openTradeObjects = xpQuery.Where(openTrade => (openTrade.UserObject.Oid == userId.Oid
                                                           || overwriteTicker == true)
                                                          && openTrade.TickerBaseObject.Oid == oldTickerKey.Oid
                                                          && openTrade.TransactionDateTime >= targetDate);

        foreach (var openTradeObject in openTradeObjects)
        {
            openTradeObject.TickerBaseObject = newStockTicker;
        }

        var message = new StatusMessageStore(sessionCommitter, false, user);
        var info = string.Format(Strings.ChangeTickerObjectForOpenTrade_Info, oldStockTicker.Symbol,
            newStockTicker.Symbol, targetDate);
        message.AddStatusMessage(false, MessageType.Info, info);

        sessionCommitter.Refresh();

        //Reload open and closed trades
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadOpenTrades);
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadClosedTrades);
    }

    #endregion Split By Date

    #region Delete Quantity Adjustment

    /// <summary>
    /// The parameter identifies an open trade, not a ticker; the trade's current quantity record is
    /// deleted and the quantity ranges of the remaining records are recomputed, without calling
    /// AllocateQuantities.
    /// </summary>
    public static void RecalculateOpenTrade(TypeSafeObjectID<OpenTradeBaseObject> tickerId)
    {
        // A private unit of work, not an XpoSessionCommitter, so changes are written by the
        // CommitChanges call below.
        var uoW = new UnitOfWork();
        try
        {
            if (!UserDataHolder.TryGetObjectInUnitOfWork<OpenTradeBaseObject>(uoW, tickerId, out var openTradeBaseObject))
            {
                throw new BusinessException(Strings.DeleteOpenTradeQuantityAdjustmentObject_OpenTradeNotFound);
            }
            openTradeBaseObject.CurrentOpenTradeQuantityObject.Delete();

            var quantities = openTradeBaseObject.OpenTradeQuantityObjects;
            OpenTradeQuantityAllocator.AllocateQuantityRanges(quantities);
            uoW.CommitChanges();
        }
        finally
        {
            // Dispose runs even when the trade is not found or the commit fails; in those cases
            // the exception propagates and the reload messages below are not published.
            uoW.Dispose();
        }

        //Reload open and closed trades
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadOpenTrades);
        MessageManager.GetInstance().Publish(Views.MessageType.ReloadClosedTrades);
    }

    #endregion Delete Quantity Adjustment
}

/*
 * Edit view model for trade groups. The base class gets the collection's session and a default
 * trade group looked up with empty keys. The constructor then builds a change-logging collection
 * for the session user's trade groups.
 */
using System;

using PortfolioManager.DatabaseModel;

public sealed class TradeGroupReport : EditViewModelBase<IViewHost>
{
    private readonly IObjectCollection<TradeGroupObject> _tradeGroupObjects;

    private readonly ModelChangeLogger<TradeGroupObject> _tradeGroupCollection;

    public TradeGroupReport(IViewHost view, UserSession session, IObjectCollection<TradeGroupObject> tradeGroupObjects) : base(view, session, tradeGroupObjects.GetSession(), CreateDefaultTradeGroupObject(tradeGroupObjects))
    {
        _tradeGroupObjects = tradeGroupObjects;
        _tradeGroupCollection = UserTradeGroupsModel.CreateTradeGroupCollection(Session.UserObject, tradeGroupObjects);
    }

    /// <summary>
    /// The title text comes from the resource string table.
    /// </summary>
    public override string Title => ResourceStrings.Lookup(-467482318);

    public override bool IsSelectStatusVisible => false;

    /// <summary>
    /// Passes an empty key array to GetByKeys. Which object that yields is up to the collection.
    /// </summary>
    private static TradeGroupObject CreateDefaultTradeGroupObject(IObjectCollection<TradeGroupObject> tradeGroupObjects) => tradeGroupObjects.GetByKeys<TradeGroupObject>(Array.Empty<object>());
}

using System;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The new-trade-group-union window's view model: it edits a new union taken from the user's
/// union collection and logs the changes saved.
/// </summary>
public sealed class TradeGroupUnionViewModel : TradeGroupUnionEditorBase<IDatabaseObject>
{
    private readonly IObjectCollection<TradeGroupUnionObject> tradeGroupUnions;
    private readonly ModelChangeLogger<TradeGroupUnionObject> tradeGroupUnionList;

    /// <summary>
    /// The base receives the new union the collection creates for an empty key list.
    /// </summary>
    public TradeGroupUnionViewModel(IDatabaseObject view, UserSession session, IObjectCollection<TradeGroupUnionObject> tradeGroupUnions)
        : base(view, session, tradeGroupUnions.GetSession(), tradeGroupUnions.GetByKeys<TradeGroupUnionObject>(Array.Empty<object>()))
    {
        this.tradeGroupUnions = tradeGroupUnions;
        tradeGroupUnionList = TradeGroupUnionController.CreateTradeGroupUnionList(Session.UserObject, tradeGroupUnions);
    }

    public override string Title => "New Trade Group Union";

    /// <summary>
    /// A new union starts open, so its status is not offered.
    /// </summary>
    public override bool IsSelectStatusVisible => false;
}

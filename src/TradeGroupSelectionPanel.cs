/*
 * Editor panel for choosing trade group unions for a trade group model. The session and current
 * object both come from the same persistent set, and the union list is built for the signed-in
 * user's object from that set.
 */
using PortfolioManager.DatabaseModel;

public sealed class TradeGroupSelectionPanel : TradeGroupUnionEditorBase<TradeGroupModel> {
    private readonly IPersistentObjectSet<TradeGroupUnionObject> tradeGroupUnions;
    private readonly ModelChangeLogger<TradeGroupUnionObject> tradeGroupUnionList;

    public TradeGroupSelectionPanel(TradeGroupModel model, UserSession session, IPersistentObjectSet<TradeGroupUnionObject> tradeGroupUnions)
        : base(model, session, tradeGroupUnions.GetSession(), tradeGroupUnions.Current()) {
        this.tradeGroupUnions = tradeGroupUnions;
        // Session is set by the base constructor, which has already run at this point.
        tradeGroupUnionList = TradeGroupUnionController.CreateTradeGroupUnionList(Session.UserObject, tradeGroupUnions);
    }

    public override string Title => ResourceStrings.Lookup(-467480892);

    /// <summary>
    /// The select status is always shown for this panel.
    /// </summary>
    public override bool IsSelectStatusVisible => true;
}

using PortfolioManager.DatabaseModel;
using PortfolioManager.BusinessModel;
using DevExpress.Xpf.Docking;

/// <summary>
/// Page over the user's trade groups; the base is built from the navigable set's selected view type
/// and current object.
/// </summary>
public sealed class TradeGroupPage : EditViewModelBase<IComponentHost>
{

    private readonly IPersistentObjectSet<TradeGroupObject> NavigatableTradeGroupObjects;

    private readonly ModelChangeLogger<TradeGroupObject> TradeGroupChanges;

    public TradeGroupPage(IComponentHost This, UserSession BusinessModelState, IPersistentObjectSet<TradeGroupObject> NavigatableTradeGroupObjects)
        : base(This, BusinessModelState, NavigatableTradeGroupObjects.GetSession(), NavigatableTradeGroupObjects.Current())
    {
        this.NavigatableTradeGroupObjects = NavigatableTradeGroupObjects;
        // The change logger is created from the session's user and the same set the page
        // navigates.
        this.TradeGroupChanges = UserTradeGroupsModel.CreateTradeGroupCollection(this.Session.UserObject, NavigatableTradeGroupObjects);
    }

    public override string Title
    {
        get
        {
            return "Production Summary";
        }
    }

    public override bool IsSelectStatusVisible { get { return true; } }

}

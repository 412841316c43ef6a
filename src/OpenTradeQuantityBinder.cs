using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;

public sealed class OpenTradeQuantityBinder
{
    /// <summary>
    /// Both the price and the quantity of the original open-trade quantity re-run allocation across
    /// all quantity objects, so editing either keeps the split in step.
    /// </summary>
    public static void BindOpenTradeQuantity(
        PropertyChangedLinks pcl,
        IOpenTradeWindow window)
    {
        pcl.SubscribeLazy<OpenTradeQuantityObject, decimal>(window.OpenTradeBaseObject.OriginalOpenTradeQuantityObject,
            i => i.Price,
        () => { OpenTradeQuantityAllocator.AllocateQuantities(window.OpenTradeBaseObject.OpenTradeQuantityObjects, false); });
        pcl.SubscribeLazy<OpenTradeQuantityObject, decimal>(window.OpenTradeBaseObject.OriginalOpenTradeQuantityObject,
            i => i.Quantity,
        () => { OpenTradeQuantityAllocator.AllocateQuantities(window.OpenTradeBaseObject.OpenTradeQuantityObjects, false); });
    }
}

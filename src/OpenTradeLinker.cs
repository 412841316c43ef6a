/*
 * Keeps an item's open trade quantity allocations current. It watches Price and Quantity on the
 * item's original quantity object, and a change to either reallocates all of the item's open trade
 * quantity objects.
 */
using System;

using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;

public static class OpenTradeLinker {
	#region OpenShareTradeObject links
	public static void LinkOpenTradeQuantities(PropertyChangedLinks links, IAdjustableItem item) {
		PropertyChangedLinks priceLinks = links;
		OpenTradeQuantityObject priceQuantityObject = item.OpenShareTradeObject.OriginalOpenTradeQuantityObject;
		priceLinks.SubscribeLazy<OpenTradeQuantityObject, Decimal>(priceQuantityObject, quantityObject => quantityObject.Price, delegate () {
			// item.OpenShareTradeObject is read when the handler runs, not when it subscribes, so
			// whatever collection the item holds at that moment is reallocated.
			OpenTradeQuantityAllocator.AllocateQuantities(item.OpenShareTradeObject.OpenTradeQuantityObjects, false);
		});
		PropertyChangedLinks quantityLinks = links;
		OpenTradeQuantityObject quantityQuantityObject = item.OpenShareTradeObject.OriginalOpenTradeQuantityObject;
		quantityLinks.SubscribeLazy<OpenTradeQuantityObject, Decimal>(quantityQuantityObject, quantityObject => quantityObject.Quantity, delegate () {
			OpenTradeQuantityAllocator.AllocateQuantities(item.OpenShareTradeObject.OpenTradeQuantityObjects, false);
		});
	}
	#endregion
}

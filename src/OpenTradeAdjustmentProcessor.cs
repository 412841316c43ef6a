/*
 * Builds a filterable list of adjustment view models for one quantity entry of an open trade. The
 * list holds the adjustments that come before the entry in the trade's quantity list, followed by
 * the entry itself if it is an adjustment. Each view model is taken from the state's business
 * model cache in that order.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class OpenTradeAdjustmentProcessor : FilterableBusinessModelList<QuantityAdjustmentViewModel>
{
	public OpenTradeAdjustmentProcessor(IBusinessModelState state, OpenTradeQuantityObject quantity)
		: base(state)
	{
		// TakeWhile stops at the entry itself; for example, with [adj1, plain, Q, adj2] and entry
		// Q, only adj1 is kept. If Q is not in the list, every adjustment is kept.
		IEnumerable<OpenTradeQuantityAdjustmentObject> adjustments = quantity.OpenTradeBaseObject.OpenTradeQuantityObjects
			.TakeWhile<OpenTradeQuantityObject>(item => item != quantity)
			.OfType<OpenTradeQuantityAdjustmentObject>();
		OpenTradeQuantityAdjustmentObject adjustment = quantity as OpenTradeQuantityAdjustmentObject;
		if (adjustment != null)
			adjustments = adjustments.Concat(SequenceExtensions.ToSingleEnumerable(adjustment));
		foreach (OpenTradeQuantityAdjustmentObject item in adjustments)
		{
			QuantityAdjustmentViewModel viewModel = state.BusinessModelCache.GetOpenTradeQuantityAdjustment(state, item);
			AddBusinessModel(viewModel);
		}
	}
}

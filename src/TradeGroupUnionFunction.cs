/*
 * Formula function registered under the name "PEG" that resolves a trade group union ID into its
 * TradeGroupUnion. CreateEvaluateDelegate captures the business model in a delegate that calls
 * Evaluate. Evaluate finds the object in the session, then gets the union from the business model
 * cache.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Core;

public sealed class TradeGroupUnionFunction : IFunction
{
	public static string Name 
	{
		get
		{
			return "PEG";
		}
	}

	public static string Description
	{
		get
		{
			return "Trade Group Union";
		}
	}

	public static string[] ParameterNames
	{
		get
		{
			return new string[] { "Trade Group Union" };
		}
	}

	public static Delegate CreateEvaluateDelegate(IBusinessModelState businessModel)
	{
		return new Func<TypeSafeObjectID<TradeGroupUnionObject>, TradeGroupUnion>(id => Evaluate(businessModel, id));
	}

	public static TradeGroupUnion Evaluate(IBusinessModelState businessModel, TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionID)
	{
		if (businessModel == null) throw new ArgumentNullException("businessModel", "businessModel == null");

		if (tradeGroupUnionID == null) throw new ArgumentNullException("tradeGroupUnionID", "tradeGroupUnionID == null");

		// An invalid ID fails here before any session lookup, with a message that omits the ID.
		if (!tradeGroupUnionID.IsValid) throw new Exception("Unable to find Trade Group Union with ID");

		TradeGroupUnionObject tradeGroupUnionObject;
		if (businessModel.Session.TryGetObject(tradeGroupUnionID, out tradeGroupUnionObject))
		{
			return businessModel.BusinessModelCache.GetTradeGroupUnion(businessModel, tradeGroupUnionObject);
		}

		// Reached when a valid ID has no object in the session; the message includes the function
		// name and the ID's Oid.
		throw new Exception(string.Format("Unable to find {0} with ID = {1}", Name, tradeGroupUnionID.Oid));
	}
}

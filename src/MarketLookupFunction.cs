/*
 * Formula function that resolves a market ID to a Market. Static members give its name,
 * description and single parameter name. CreateEvaluateDelegate binds a business model state into
 * a one-argument Func. Evaluate checks its arguments, loads the market object from the session and
 * gets the Market from the business model cache.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class MarketLookupFunction : IFunction
{
    public static string Name
    {
        get { return ResourceStrings.Lookup(-467527081); }
    }

    public static string Description
    {
        get { return ResourceStrings.Lookup(-467527045); }
    }

    public static string[] ParameterNames
    {
        // A new array is built on each call, so callers cannot change a shared one.
        get { return new string[] { ResourceStrings.Lookup(-467527152) }; }
    }

    /// <summary>
    /// Create Func for BusinessModelState
    /// </summary>
    /// <param name="businessModelState"></param>
    /// <returns></returns>
    public static Delegate CreateEvaluateDelegate(IBusinessModelState businessModelState)
    {
        return new Func<TypeSafeObjectID<MarketObject>, Market>(typeSafeObjectIdMarket => Evaluate(businessModelState, typeSafeObjectIdMarket));
    }

    public static Market Evaluate(IBusinessModelState businessModelState, TypeSafeObjectID<MarketObject> marketId)
    {
        if (businessModelState == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467527133), ResourceStrings.Lookup(-467524896));

        if (marketId == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467527106), ResourceStrings.Lookup(-467527115));

        // An ID that is present but not valid fails here with a plain Exception rather than an
        // argument exception.
        if (!marketId.IsValid)
            throw new Exception(ResourceStrings.Lookup(-467526697));

        MarketObject marketObject;

        // A valid ID that is not found in the session also throws, with a message formatted from
        // the ID's Oid.
        return businessModelState.Session.TryGetObject(marketId, out marketObject) ? businessModelState.BusinessModelCache.GetMarket(businessModelState, marketObject) : throw new Exception(string.Format(ResourceStrings.Lookup(-467525621), ResourceStrings.Lookup(-467433307), marketId.Oid));
    }
}

/*
 * Exposes a ticker lookup as a formula function. A delegate built from a business model state
 * resolves a ticker key to a TickerBase through the session and the business model cache.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Core;

public sealed class TickerLookupFunction : IFunction {
    public static string Name => ResourceStrings.Lookup(-467526830);
    public static string Description => ResourceStrings.Lookup(-467526809);
    public static string[] ParameterNames => new[] { ResourceStrings.Lookup(-467524248) };

    public static Delegate CreateEvaluateDelegate(IBusinessModelState uw) {
        // The state is captured once, so every call of the returned delegate looks keys up in that
        // same state.
        return (Func<TickerKey, TickerBase>)(key => Evaluate(uw, key));
    }

    public static TickerBase Evaluate(IBusinessModelState uw, TickerKey key) {
        if (uw == null) {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467526884), ResourceStrings.Lookup(-467524896));
        }

        if (key == null) {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467526869), ResourceStrings.Lookup(-467524350));
        }

        if (!key.IsValid) {
            throw new Exception(ResourceStrings.Lookup(-467524309));
        }

        // An unknown key throws, with a message carrying the key's Oid, instead of returning null.
        if (!uw.Session.TryGetObject<TickerBaseObject>(key, out var ticker)) {
            throw new Exception(string.Format(ResourceStrings.Lookup(-467526874), ResourceStrings.Lookup(-467415163), key.Oid));
        }

        return uw.BusinessModelCache.GetTickerBase(uw, ticker);
    }
}

/*
 * Exposes a formula function that turns a currency code into the cached business-model Currency,
 * checking its inputs and looking the code up in the currency catalog.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Core;

public sealed class CurrencyFunction : IFunction
{
    public static string Name => "CurrencyAsset";

    public static string Description => "Returns asset par currency actif associer a la dev.";

    public static string[] ParameterNames => new[] { "Currency" };

    /// <summary>
    /// Closes over the given state, so the returned delegate takes only the currency code.
    /// </summary>
    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
    {
        Func<string, PortfolioManager.BusinessModel.Currency> Evaluate =
        currency => CurrencyFunction.Evaluate(state, currency);
        return Evaluate;
    }

    public static PortfolioManager.BusinessModel.Currency Evaluate(IBusinessModelState state, string currency)
    {
        if (state == null)
            throw new ArgumentNullException(nameof(state), PortfolioManager.Properties.Resources.ExceptionIBusinessModelStateMustBeSpecified);
        if (String.IsNullOrEmpty(currency))
            throw new ArgumentException(ResourceStrings.Lookup(-467523870), ResourceStrings.Lookup(-467523961));

        // The lookup runs in a fresh unit of work. A found entry is mapped to its cached Currency;
        // otherwise an Exception is thrown with the code appended to the message.
        if (CurrencyCatalog.TryFindByCode(state.Session.GetSession().CreateUnitOfWork(), false, currency, out var currencyAsset))
        {
            return state.BusinessModelCache.GetCurrency(currencyAsset);
        }

        throw new Exception(PortfolioManager.Properties.Resources.CurrencyNotFound + currency);
    }
}

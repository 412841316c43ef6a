/*
 * Bundles the shared state that business-model code reads: user session, data holder, entity
 * cache, currency converter, quote-type provider, portfolio filter and date range.
 */
namespace PortfolioManager.BusinessModel
{
    public interface IBusinessModelState
    {
        UserSession PortfolioManagerState { get; }
        UserDataHolder Session { get; }
        EntityCache BusinessModelCache { get; }
        ICurrencyConverter CurrencyConverter { get; }
        IQuoteTypeProvider Options { get; }
        PortfolioFilter TradeFilterList { get; }
        DateRange DataRange { get; }
    }
}

/*
 * Helpers for an open-share-trade view model. One copies the user's default account and brokerage
 * formula onto the trade. The other makes the conversion rate's target currency follow the
 * selected account's currency.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;

public static class TradeDefaultsBinder
{
    public static void ApplyDefaults(IOpenShareTradeViewModel viewModel)
    {
        viewModel.OpenShareTradeObject.AccountObject = viewModel.This.Session.UserObject.DefaultAccountObject;
        viewModel.OpenShareTradeObject.BrokerageFormulaObject = viewModel.This.Session.UserObject.DefaultBrokerageFormulaObject;
    }

    public static void BindAccountCurrency(PropertyChangedLinks links, IOpenShareTradeViewModel viewModel)
    {
        // The guard skips the handler while no account is selected, so the handler can safely
        // dereference AccountObject.
        links.SubscribeLazy<OpenShareTradeObject, AccountObject>(
            viewModel.OpenShareTradeObject,
            trade => trade.AccountObject,
            () => viewModel.OpenShareTradeObject.AccountObject != null,
            () =>
            {
                viewModel.OpenShareTradeObject.CurrencyConversionRateObject.TargetCurrencyObject = viewModel.OpenShareTradeObject.AccountObject.CurrencyObject;
                CurrencyObject source = viewModel.OpenShareTradeObject.CurrencyConversionRateObject.SourceCurrencyObject;
                CurrencyObject target = viewModel.OpenShareTradeObject.CurrencyConversionRateObject.TargetCurrencyObject;
                // Compares by reference, so two distinct currency objects with equal values still
                // enable rate entry.
                viewModel.IsCurrencyConversionRateEnabled = !ReferenceEquals(source, target);
            });
    }
}

/*
 * Subscribes to property changes on the window's open-margin-trade object and pushes the new
 * values into every output field formula of the window model.
 */
using PortfolioManager.Util.PropertyChangedLinker;

public sealed class OpenMarginTradeLinker
{
    public static void LinkOpenMarginTrade(PropertyChangedLinks propertyChangedLinks, IOpenMarginTradeWindow model)
    {
        // The condition lambda checks that OutputFieldFormulas is set, because the action calls a
        // method on it.
        propertyChangedLinks.SubscribeLazy(model.OpenMarginTradeBaseObject, t => t.IsFixedMargin, () => model.OutputFieldFormulas != null, () => model.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("hpea_base_value_of_one_contract_percentage_of_underlying", model.OpenMarginTradeBaseObject.IsFixedMargin));
        // A single leverage-or-margin value feeds two formula parameters, so both are set in the
        // same callback.
        propertyChangedLinks.SubscribeLazy(model.OpenMarginTradeBaseObject, t => t.LeverageOrMarginPerContract, () => model.OutputFieldFormulas != null, () =>
        {
            model.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("number_of_option_contract_1x_leverage_er1", model.OpenMarginTradeBaseObject.LeverageOrMarginPerContract);
            model.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467529282), model.OpenMarginTradeBaseObject.LeverageOrMarginPerContract);
        });
    }
}

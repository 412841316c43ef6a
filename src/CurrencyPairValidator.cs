/*
 * Requires both the base and the term currency of a currency pair ticker to be set, as rules in
 * one named rule set, each reported under a display name from the resource table.
 */
using FluentValidation;

using PortfolioManager.DatabaseModel;

public sealed class CurrencyPairValidator : TickerRulesBase<CurrencyPairTickerObject>
{
    public CurrencyPairValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(currencyPairTickerObject => currencyPairTickerObject.BaseCurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467572083));
            RuleFor(currencyPairTickerObject => currencyPairTickerObject.TermCurrencyObject).NotNull().WithName(ResourceStrings.Lookup(-467582678));
        });
    }
}

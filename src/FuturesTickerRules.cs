using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of a futures ticker; they apply only when a caller asks for this rule set by name. The
/// contract needs a currency (the market's, or its own when it trades in another one), and a tick
/// size or tick value, once given, is more than zero.
/// </summary>
public sealed class FuturesTickerRules : TickerRulesBase<FuturesTickerObject>
{
    public FuturesTickerRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(futures => futures.TheDifferentCurrencyObject).NotNull().When(futures => futures.IsCurrencyDifferent);
            RuleFor(futures => futures.SelectedCurrencyObject).NotNull();
            RuleFor(futures => futures.TickSize).GreaterThan(0m).When(futures => futures.TickSize.HasValue);
            RuleFor(futures => futures.TickValue).GreaterThan(0m).When(futures => futures.TickValue.HasValue);
        });
    }
}

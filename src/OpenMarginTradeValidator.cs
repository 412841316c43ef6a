using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public class OpenMarginTradeValidator<T0> : OpenTradeValidator<T0> where T0 : ImportOpenMarginTradeBase {
    public OpenMarginTradeValidator() {
        base.RuleSet(ResourceStrings.Lookup(-467416225), new System.Action(AddMarginRules));
    }

    /// <summary>
    /// Fixed margin means a per-contract amount that must be positive; otherwise the value is a
    /// percentage strictly between 0 and 100, e.g. 100 itself fails.
    /// </summary>
    private void AddMarginRules() {
        base.RuleFor(trade => trade.LeverageOrMarginPerContract)
            .GreaterThan(decimal.Zero)
            .When(trade => trade.IsFixedMargin)
            .WithName(ResourceStrings.Lookup(-467636402));

        base.RuleFor(trade => trade.LeverageOrMarginPerContract)
            .ExclusiveBetween(decimal.Zero, 100)
            .When(trade => !trade.IsFixedMargin)
            .WithName(ResourceStrings.Lookup(-467529297));
    }
}

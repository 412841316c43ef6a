/*
 * Validates open margin trades in the "MarginConstraints" rule set, which runs only when
 * requested: fixed-margin trades need a positive per-contract margin, other trades a leverage.
 */
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

public class IntermediateOpenMarginTradeRules<T> : ValidatorBase<T> where T : OpenMarginTradeBase {
    public IntermediateOpenMarginTradeRules() {
        RuleSet("MarginConstraints", () => {
            RuleFor(t => t.LeverageOrMarginPerContract)
                .GreaterThan(decimal.Zero).When(t => t.IsFixedMargin)
                .WithName("LeverageOrMarinPerContract (FixedMargin)");

            // Both bounds are exclusive, so 0 and 100 fail; 99.5 passes.
            RuleFor(t => t.LeverageOrMarginPerContract)
                .ExclusiveBetween(decimal.Zero, 100).When(t => !t.IsFixedMargin)
                .WithName("LeverageOrMarinPerContract (DynamicLeverage)");
        });
    }
}

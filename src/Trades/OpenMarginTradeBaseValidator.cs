using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules shared by the stored share margin, futures and forex open trades: the open trade rules,
/// and a margin that is read as a per-contract amount or as a leverage percentage.
/// </summary>
public abstract class OpenMarginTradeBaseValidator<T> : OpenTradeBaseValidator<T> where T : OpenMarginTradeBaseObject
{
    protected OpenMarginTradeBaseValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            // A fixed margin per contract must be positive.
            RuleFor(trade => trade.LeverageOrMarginPerContract)
                .GreaterThan(decimal.Zero)
                .When(trade => trade.IsFixedMargin)
                .WithName(ResourceStrings.Lookup(-467636402));

            // A leverage percentage lies strictly between 0 and 100.
            RuleFor(trade => trade.LeverageOrMarginPerContract)
                .ExclusiveBetween(decimal.Zero, 100)
                .When(trade => !trade.IsFixedMargin)
                .WithName(ResourceStrings.Lookup(-467529297));
        });
    }
}

/*
 * Registers validation rules for open trades. The brokerage formula must be set. When closing
 * trades are linked, the open quantity must cover their combined quantity, and the open date must
 * not fall after the earliest close.
 */
using System.Linq;
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

/// <summary>
/// Validates <see cref="ImportOpenTradeBase"/>. Do not instantiate directly.
/// </summary>
/// <typeparam name="T">Must derive from <see cref="ImportOpenTradeBase"/>.</typeparam>
public abstract class OpenTradeValidator<T> : ImportTradeValidator<T> where T : ImportOpenTradeBase
{
    protected OpenTradeValidator()
    {
        // Rules added inside this callback belong to the named rule set, so FluentValidation runs
        // them only when a caller selects that set.
        RuleSet(ResourceStrings.Lookup(-467416225), ImportOpenTradeBase_ValidationRules);
    }

    private void ImportOpenTradeBase_ValidationRules()
    {
        RuleFor(t => t.BrokerageFormulaObject).NotNull().WithName(ResourceStrings.Lookup(-467427572));

        // For example, an open quantity of 100 with closes of 60 and 30 passes, since 100 ≥ 90.
        RuleFor(t => t.Quantity)
            .GreaterThanOrEqualTo(t => t.CloseTradeQuantities.Sum(q => q.Quantity))
            .When(t => t.CloseTradeQuantities.Count > 0)
            .WithName(ResourceStrings.Lookup(-467415430));

        RuleFor(t => t.TransactionDateTime)
            .LessThanOrEqualTo(t => t.CloseTradeQuantities.Min(q => q.ImportCloseTradeBase.TransactionDateTime))
            .When(t => t.CloseTradeQuantities.Count > 0)
            .WithName(ResourceStrings.Lookup(-467580218));
    }
}

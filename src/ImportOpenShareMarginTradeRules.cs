/*
 * Validation for imported open share margin trades; its named rule set, run only when that set is
 * requested, requires quantity and price above zero.
 */
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using System;

public sealed class ImportOpenShareMarginTradeRules : OpenMarginTradeValidator<ImportOpenShareMarginTrade>
{
    public ImportOpenShareMarginTradeRules() {
        this.RuleSet(ResourceStrings.Lookup(-467416225), new Action(this.AddPositiveValueRules));
        return;
    }

    private void AddPositiveValueRules() {
        this.RuleFor(trade => trade.Quantity).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467415430));
        this.RuleFor(trade => trade.Price).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467425653));
        return;
    }
}

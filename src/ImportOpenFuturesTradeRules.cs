/*
 * Validation for imported open futures trades on top of the base margin-trade rules; within a
 * named rule set, tick size and tick value must be strictly above zero.
 */
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using System;

public sealed class ImportOpenFuturesTradeRules : OpenMarginTradeValidator<ImportOpenFuturesTrade>
{
    public ImportOpenFuturesTradeRules() {
        this.RuleSet(ResourceStrings.Lookup(-467416225), new Action(this.AddPositiveValueRules));
        return;
    }

    private void AddPositiveValueRules() {
        this.RuleFor(trade => trade.TickSize).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581202));
        this.RuleFor(trade => trade.TickValue).GreaterThan(decimal.Zero).WithName(ResourceStrings.Lookup(-467581186));
        return;
    }
}

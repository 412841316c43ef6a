/*
 * Extends the margin-trade rules for OpenForexTrade with a rule set, named after the trade type,
 * that requires LotSize to be strictly greater than zero.
 */
using System.Linq;
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

public sealed class IntermediateOpenForexTradeRules : IntermediateOpenMarginTradeRules<OpenForexTrade>
{
	public IntermediateOpenForexTradeRules()
	{
		this.RuleSet("PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.OpenForexTrade", () => {
            this.RuleFor(spm => spm.LotSize).GreaterThan(0M).WithName(ResourceStrings.Lookup(-467636322));
        });
	}
}

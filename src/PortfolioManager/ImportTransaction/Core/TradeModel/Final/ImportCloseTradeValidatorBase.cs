/*
 * Adds two checks for trades that close earlier open trades, grouped in a named rule set. Both
 * checks are skipped when the trade lists no close quantities.
 */
using System.Linq;
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    public abstract class ImportCloseTradeValidatorBase<T> : ImportTradeValidator<T> where T : ImportCloseTradeBase
    {
        protected ImportCloseTradeValidatorBase()
        {
            RuleSet(ResourceStrings.Lookup(-467416225),
                    () =>
                    {
                        // For example, closing 100 units against quantities of 60 and 30 passes,
                        // because 90 is at most 100.
                        RuleFor(o => o.Quantity)
                            .GreaterThanOrEqualTo(o => o.CloseTradeQuantities.Sum(p => p.Quantity))
                            .When(o => o.CloseTradeQuantities.Count > 0).WithName("Closed quantity");

                        // The close date must not fall before the latest open trade being closed.
                        RuleFor(o => o.TransactionDateTime)
                            .GreaterThanOrEqualTo(o => o.CloseTradeQuantities.Select(
                                      p => p.OpenTrade.TransactionDateTime).Max())
                            .When(o => o.CloseTradeQuantities.Count > 0).WithName("Last close date");
                    });
        }
    }
}

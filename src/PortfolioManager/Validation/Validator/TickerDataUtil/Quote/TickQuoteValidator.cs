/*
 * Rejects a tick snapshot whose last, bid, ask or volume is negative.
 */
namespace PortfolioManager.Validation.Validator.TickerDataUtil.Quote;

public sealed class TickQuoteValidator : ValidatorBase
{
    public TickQuoteValidator(IQuoteSnapshot quote)
    {
        // The negated >= form also catches NaN, because NaN >= 0.0 is false.
        if (!(quote.Last >= 0.0) || !(quote.Bid >= 0.0) || !(quote.Ask >= 0.0) || !(quote.Volume >= 0.0))
        {
            AddError(ResourceStrings.Lookup(-467519131), ResourceStrings.Lookup(-467644046));
        }
    }
}

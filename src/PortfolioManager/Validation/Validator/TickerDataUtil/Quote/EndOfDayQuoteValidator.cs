/*
 * Rejects an end-of-day quote whose high is below its low, whose open falls outside the low-high
 * range, whose close is above the high, or whose high or low is negative.
 */
namespace PortfolioManager.Validation.Validator.TickerDataUtil.Quote;

public sealed class EndOfDayQuoteValidator : ValidatorBase
{
    public EndOfDayQuoteValidator(IEndOfDayQuote quote)
    {
        // NaN makes these comparisons false, so a NaN in any field checked here gives the error.
        // For example, Low 10, High 12 and Open 13 fails the open check.
        bool isRangeValid = quote.Low <= quote.High;
        bool isOpenValid = quote.Open >= quote.Low && quote.Open <= quote.High;
        bool isCloseValid = quote.Close <= quote.High;
        bool isHighPositive = quote.High >= 0.0;
        bool isLowPositive = quote.Low >= 0.0;
        // All failed conditions together produce one shared error message.
        if (!isRangeValid || !isOpenValid || !isCloseValid || !isHighPositive || !isLowPositive)
        {
            AddError(ResourceStrings.Lookup(-467519131), ResourceStrings.Lookup(-467644046));
        }
    }
}

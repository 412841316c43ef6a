/*
 * Applies the same price checks to a realtime quote as the end-of-day validator, using the same
 * error label and message.
 */
namespace PortfolioManager.Validation.Validator.TickerDataUtil.Quote;

public sealed class RealtimeQuoteValidator : ValidatorBase
{
    public RealtimeQuoteValidator(IRealtimeQuote quote)
    {
        // Comparisons involving NaN are false, so a NaN in a checked field also fails.
        bool isRangeValid = quote.Low <= quote.High;
        bool isOpenValid = quote.Open >= quote.Low && quote.Open <= quote.High;
        bool isCloseValid = quote.Close <= quote.High;
        bool isHighPositive = quote.High >= 0.0;
        bool isLowPositive = quote.Low >= 0.0;
        if (!isRangeValid || !isOpenValid || !isCloseValid || !isHighPositive || !isLowPositive)
        {
            AddError(ResourceStrings.Lookup(-467519131), ResourceStrings.Lookup(-467644046));
        }
    }
}

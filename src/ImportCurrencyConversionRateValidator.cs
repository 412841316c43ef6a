/*
 * Checks an imported currency conversion rate under one named rule set: the source and target
 * currency objects must both be present and the rate must be above zero.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public sealed class ImportCurrencyConversionRateValidator : AbstractValidator<CurrencyConversionRate>
{
    public ImportCurrencyConversionRateValidator()
    {
        RuleSet(ResourceStrings.GetMessage(-467416225), () =>
        {
            RuleFor(x => x.SourceCurrencyObject).NotNull().WithName(ResourceStrings.GetMessage(-467635088));
            // A rate of 0 fails; any positive rate, such as 0.5, passes.
            RuleFor(x => x.ConversionRate).GreaterThan(0M).WithName(ResourceStrings.GetMessage(-467634870));
            RuleFor(x => x.TargetCurrencyObject).NotNull().WithName(ResourceStrings.GetMessage(-467635174));
        });
    }
}

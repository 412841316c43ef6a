/*
 * Validates a stock ticker record with FluentValidation: the constructor registers all of its
 * property rules under one named rule set, so they run only when a caller asks for that rule set
 * by name. Each rule checks one property, mostly that a number is not negative, and attaches a
 * localized display name used in the failure message.
 */
using FluentValidation;
using PortfolioManager;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel.Ticker;

public sealed class StockTickerValidator : TickerRulesBase<StockTickerObject>
{
    public StockTickerValidator()
    {
        // The rule set name comes from a resource lookup, so callers must pass the same resolved
        // string to select these rules.
        RuleSet(ResourceStrings.GetMessage(-467416225), DefineRules);
    }

    private void DefineRules()
    {
        // A missing currency object fails here; the rules after this one test numeric ranges.
        RuleFor(r => r.SelectedCurrencyObject)
            .NotNull()
            .WithName(Resources.StockTicker_Report_Field_CurrencyObject);

        // Zero passes and a negative value such as -0.01 fails; FluentValidation comparison rules
        // let a null value pass.
        RuleFor(r => r.FiftyDayAverage)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_FiftyDayAverage);

        RuleFor(r => r.TwoHundredDayAverage)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_TwoHundredDayAverage);

        RuleFor(r => r.FiftyTwoWeekHigh)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_FiftyTwoWeekHigh);

        RuleFor(r => r.FiftyTwoWeekLow)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_FiftyTwoWeekLow);

        // Works with the non-negative rule for this property further down: when a value is present
        // it must be strictly positive. So 0 fails here even though it passes that later check,
        // 0.5 passes both, and null skips this rule.
        RuleFor(r => r.TrailingAnnualDividendRatePerUnit).GreaterThan(decimal.Zero)
            .When(a => a.TrailingAnnualDividendRatePerUnit.HasValue)
            .WithName(Resources.StockTicker_Report_Field_TrailingAnnualDividendRatePerUnit);

        RuleFor(r => r.DividendPayoutRatio)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_DividendPayoutRatio);

        RuleFor(r => r.TrailingAnnualDividendRatePerUnit)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_TrailingAnnualDividendRatePerUnit);

        RuleFor(r => r.TrailingAnnualDividendYield)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_TrailingAnnualDividendYield);

        RuleFor(r => r.ForwardAnnualDividendRatePerUnit)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_ForwardAnnualDividendRatePerUnit);

        RuleFor(r => r.ForwardAnnualDividendYield)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_ForwardAnnualDividendYield);

        RuleFor(r => r.EarningsPerShare)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_EarningsPerShare);

        RuleFor(r => r.BookValuePerShare)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_BookValuePerShare);

        RuleFor(r => r.PriceToSalesRatio)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_PriceToSalesRatio);

        RuleFor(r => r.PriceToEarningsRatio)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_PriceToEarningsRatio);

        RuleFor(r => r.PriceEarningsToGrowthRatio)
            .GreaterThanOrEqualTo(decimal.Zero)
            .WithName(Resources.StockTicker_Report_Field_PriceEarningsToGrowthRatio);

        // A market capitalization or floating stock of exactly zero is accepted; only negative
        // values fail.
        RuleFor(r => r.MarketCapitalization)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_MarketCapitalization);

        RuleFor(r => r.FloatingStock)
            .GreaterThanOrEqualTo(0)
            .WithName(Resources.StockTicker_Report_Field_FloatingStock);
    }
}

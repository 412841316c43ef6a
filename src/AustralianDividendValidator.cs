/*
 * Checks an Australian dividend record with FluentValidation. Every rule sits inside the named
 * rule set "AUB_RuleSet", so the rules run only when a caller asks for that rule set by name.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class AustralianDividendValidator : AbstractValidator<AustralianDividendObject>
{
	public AustralianDividendValidator()
	{
		RuleSet("AUB_RuleSet", () =>
		       {
			       RuleFor(e => e.StockTickerObject).NotNull().WithName("Stock Ticker");
			       RuleFor(e => e.ExIncomeDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Ex-Income Date");
			       RuleFor(e => e.IncomePaymentDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Income Payment Date");
			       // The payment date may equal the ex-income date but not fall before it. This
			       // rule sets its own message instead of a display name.
			       RuleFor(e => e.IncomePaymentDate).GreaterThanOrEqualTo(e => e.ExIncomeDate).WithMessage("Child.IncomePaymentDate must be >= the ex-income date.");
			       RuleFor(e => e.Quantity).GreaterThan(0).WithName("Quantity");
			       RuleFor(e => e.RatePerUnit).GreaterThan(0).WithName("Rate per Unit");
			       // Both percentages are fractions, as stored and computed (0.3 is 30%), so a
			       // value above 1 is refused.
			       RuleFor(e => e.PercentFranked).InclusiveBetween(0, 1).WithName("Percent Franked");
			       RuleFor(e => e.CompanyTaxPercentRate).InclusiveBetween(0, 1).WithName("Company Tax Percent Rate");
			       // The amount fields may be zero but not negative, unlike Quantity and
			       // RatePerUnit, which must be strictly above zero.
			       RuleFor(e => e.LicCapitalGain).GreaterThanOrEqualTo(0).WithName("LIC Capital Gain");
			       RuleFor(e => e.NetIncomeAmount).GreaterThanOrEqualTo(0).WithName("Net Income Amount");
			       RuleFor(e => e.TotalIncomeAmount).GreaterThanOrEqualTo(0).WithName("Total Income Amount");
			       RuleFor(e => e.GrossIncomeAmount).GreaterThanOrEqualTo(0).WithName("Gross Income Amount");
		       });
	}
}

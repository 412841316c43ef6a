/*
 * Defines FluentValidation rules for a trust distribution record: it must reference a stock, its
 * dates must fall within the shared date bounds in a consistent order, its unit count and rate
 * must be positive, and every income, tax and cost-base figure must be non-negative. All rules
 * belong to the "All" rule set, so a caller must request that rule set when validating for them to
 * run.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class TrustDistributionValidator : AbstractValidator<TrustDistributionObject>
{
	public TrustDistributionValidator()
	{
		// Grouping every rule under one named set means default validation, which runs only rules
		// outside any rule set, checks none of them.
		base.RuleSet("All", delegate()
		{
			base.RuleFor((TrustDistributionObject x) => x.StockTickerObject).NotNull().WithName("Stock");
			// The bounds are inclusive, so a date exactly equal to DateBounds.MinDate or
			// DateBounds.MaxDate passes.
			base.RuleFor((TrustDistributionObject x) => x.ExIncomeDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Ex Income Date");
			base.RuleFor((TrustDistributionObject x) => x.IncomePaymentDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Payment Date");
			// The comparison is inclusive, so a payment on the same day as the ex-income date
			// passes and only an earlier payment date fails.
			base.RuleFor((TrustDistributionObject x) => x.IncomePaymentDate).GreaterThanOrEqualTo((TrustDistributionObject x) => x.ExIncomeDate).WithMessage("'Payment date' must be later than the 'Ex Income Date'.");
			// Units and rate use a strict comparison, so a value of 0 fails here, unlike the
			// amounts below.
			base.RuleFor((TrustDistributionObject x) => x.Quantity).GreaterThan(0m).WithName("Units");
			base.RuleFor((TrustDistributionObject x) => x.RatePerUnit).GreaterThan(0m).WithName("Rate Per Unit");
			// From here on, each amount may be zero but not negative; WithName supplies the label
			// used in the failure message.
			base.RuleFor((TrustDistributionObject x) => x.FrankedAmount).GreaterThanOrEqualTo(0m).WithName("Franked Amount");
			base.RuleFor((TrustDistributionObject x) => x.FrankingCreditAmount).GreaterThanOrEqualTo(0m).WithName("Franking Credit Amount");
			base.RuleFor((TrustDistributionObject x) => x.UnfrankedAmount).GreaterThanOrEqualTo(0m).WithName("Unfranked Amount");
			base.RuleFor((TrustDistributionObject x) => x.ResidentWithholdingTax).GreaterThanOrEqualTo(0m).WithName("Resident Withholding Tax");
			base.RuleFor((TrustDistributionObject x) => x.NonResidentWithholdingTax).GreaterThanOrEqualTo(0m).WithName("Non-Resident Withholding Tax");
			base.RuleFor((TrustDistributionObject x) => x.InterestPaymentAmount).GreaterThanOrEqualTo(0m).WithName("Interest Payment Amount");
			base.RuleFor((TrustDistributionObject x) => x.TaxDeferredIncome).GreaterThanOrEqualTo(0m).WithName("Tax Deferred Income");
			base.RuleFor((TrustDistributionObject x) => x.AmitCostBaseIncrease).GreaterThanOrEqualTo(0m).WithName("Amit Cost Base Increase");
			base.RuleFor((TrustDistributionObject x) => x.AmitCostBaseDecrease).GreaterThanOrEqualTo(0m).WithName("Amit Cost Base Decrease");
			base.RuleFor((TrustDistributionObject x) => x.ForeignSourceIncome).GreaterThanOrEqualTo(0m).WithName("Foreign Source Income");
			base.RuleFor((TrustDistributionObject x) => x.DiscountedCapitalGains).GreaterThanOrEqualTo(0m).WithName("Discounted CGT");
			base.RuleFor((TrustDistributionObject x) => x.NonDiscountedCapitalGains).GreaterThanOrEqualTo(0m).WithName("Non-Discounted CGT");
			base.RuleFor((TrustDistributionObject x) => x.CgtConcession).GreaterThanOrEqualTo(0m).WithName("CGT Concession");
			base.RuleFor((TrustDistributionObject x) => x.NonAssessable).GreaterThanOrEqualTo(0m).WithName("Non-Assessable");
			base.RuleFor((TrustDistributionObject x) => x.OtherNetFSI).GreaterThanOrEqualTo(0m).WithName("Other Net FSI");
			base.RuleFor((TrustDistributionObject x) => x.NetIncomeAmount).GreaterThanOrEqualTo(0m).WithName("Net Amount");
			base.RuleFor((TrustDistributionObject x) => x.TotalIncomeAmount).GreaterThanOrEqualTo(0m).WithName("Total Amount");
			base.RuleFor((TrustDistributionObject x) => x.GrossIncomeAmount).GreaterThanOrEqualTo(0m).WithName("Gross Amount");
		});
	}
}

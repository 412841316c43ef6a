using FluentValidation;
using PortfolioManager.DatabaseModel;
using System;

public sealed class DividendValidator : AbstractValidator<DividendObject>
{
	public DividendValidator()
	{
		// These rules run only when the "ValidData" rule set is requested.
		this.RuleSet("ValidData", delegate
		{
			base.RuleFor<StockTickerObject>((DividendObject x) => x.StockTickerObject).NotNull<DividendObject, StockTickerObject>().WithName("Ticker");
			// Both dates must lie within DateBounds; the pay-date check below adds ordering.
			base.RuleFor<DateTime>((DividendObject x) => x.ExIncomeDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Ex-date");
			base.RuleFor<DateTime>((DividendObject x) => x.IncomePaymentDate).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Pay-Date");
			// A pay date equal to the ex-date passes; only an earlier one fails.
			base.RuleFor<DateTime>((DividendObject x) => x.IncomePaymentDate).GreaterThanOrEqualTo((DividendObject x) => x.ExIncomeDate).WithMessage("Pay-Date cannot before the Ex-Date");
			// Shares and rate must be strictly positive, while tax and amount fields below accept
			// zero.
			base.RuleFor<decimal>((DividendObject x) => x.Quantity).GreaterThan(decimal.Zero).WithName("Shares");
			base.RuleFor<decimal>((DividendObject x) => x.RatePerUnit).GreaterThan(decimal.Zero).WithName("Dividend per Share");
			base.RuleFor<decimal>((DividendObject x) => x.TaxCredit).GreaterThanOrEqualTo(decimal.Zero).WithName("Local Tax Credit");
			base.RuleFor<decimal>((DividendObject x) => x.TaxDeducted).GreaterThanOrEqualTo(decimal.Zero).WithName("Local Tax-Deducted");
			base.RuleFor<decimal>((DividendObject x) => x.ForeignTaxDeducted).GreaterThanOrEqualTo(decimal.Zero).WithName("Foreign Tax-Deducted");
			// None of the amount rules check that net, total and gross amounts agree with each
			// other or with shares times rate.
			base.RuleFor<decimal>((DividendObject x) => x.NetIncomeAmount).GreaterThanOrEqualTo(decimal.Zero).WithName("Amount after tax(local & Foreign) deductions (EUR)");
			base.RuleFor<decimal>((DividendObject x) => x.TotalIncomeAmount).GreaterThanOrEqualTo(decimal.Zero).WithName("Amount after local tax-Deductions (EUR)");
			base.RuleFor<decimal>((DividendObject x) => x.GrossIncomeAmount).GreaterThanOrEqualTo(decimal.Zero).WithName("Income Amount (EUR) ");
		});
	}
}

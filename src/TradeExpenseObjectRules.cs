/*
 * Validates a TradeExpenseObject with FluentValidation. Every rule sits inside one named rule set,
 * so the rules run only when that rule set is requested. The name is always checked, while the
 * date, account and currency checks apply only when their matching Different flag is true.
 */
using PortfolioManager.DatabaseModel;
using FluentValidation;

public sealed class TradeExpenseObjectRules : AbstractValidator<TradeExpenseObject>
{
    public TradeExpenseObjectRules()
    {
            this.RuleSet(ResourceStrings.Lookup(-467416225), () => {
                // The name must be non-null and between 1 and 64 characters long.
                RuleFor(c => c.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
                RuleFor(c => c.TransactionDateTime)
                    .InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate)
                    .When(c => c.IsTransactionDateTimeDifferent)
                    .WithName(ResourceStrings.Lookup(-467580218));
                RuleFor(c => c.AccountObject).NotNull().When(c => c.IsAccountDifferent).WithName(ResourceStrings.Lookup(-467427368));
                RuleFor(c => c.CurrencyObject).NotNull().When(c => c.IsCurrencyDifferent).WithName(ResourceStrings.Lookup(-467532118));
                // Zero passes, so an expense amount of 0 is valid, but -1 fails.
                RuleFor(c => c.Amount).GreaterThanOrEqualTo(0).WithName(ResourceStrings.Lookup(-467416675));
            });
    }
}

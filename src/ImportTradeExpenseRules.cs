/*
 * Validates an imported trade expense with FluentValidation; every rule sits inside one named rule
 * set, so the rules run only when a caller asks for that set.
 */
using FluentValidation;

using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public sealed class ImportTradeExpenseRules : AbstractValidator<ImportTradeExpense>
{
    public ImportTradeExpenseRules()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), DefineRules);
    }

    private void DefineRules()
    {
        // Name must be present and 1 to 32 characters long, so an empty string fails.
        RuleFor(x => x.Name)
            .NotNull()
            .Length(1, 32)
            .WithName(ResourceStrings.Lookup(-467430428));

        // Date, account and currency are checked only when their matching Is...Different flag is
        // true.
        RuleFor(x => x.TransactionDateTime)
            .InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate)
            .When(x => x.IsTransactionDateTimeDifferent)
            .WithName(ResourceStrings.Lookup(-467580218));

        RuleFor(x => x.AccountObject)
            .NotNull()
            .When(x => x.IsAccountDifferent)
            .WithName(ResourceStrings.Lookup(-467427368));

        RuleFor(x => x.CurrencyObject)
            .NotNull()
            .When(x => x.IsCurrencyDifferent)
            .WithName(ResourceStrings.Lookup(-467532118));

        // Amount must be strictly positive, so zero fails.
        RuleFor(x => x.Amount)
            .GreaterThan(decimal.Zero)
            .WithName(ResourceStrings.Lookup(-467416675));
    }
}

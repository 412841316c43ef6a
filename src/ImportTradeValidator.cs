/*
 * Checks imported trades of any type derived from ImportTradeBase with FluentValidation rules.
 * Derived validators pick up these rules by calling this constructor.
 */
using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.ImportTransaction.Core.Validator;

public abstract class ImportTradeValidator<T> : AbstractValidator<T> where T : ImportTradeBase
{
    protected ImportTradeValidator()
    {
        // These rules run only when the validation rule set is selected; default validation
        // skips them.
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(m => m.TickerBaseObject).NotNull().WithName("Security");
            RuleFor(m => m.AccountObject).NotNull().WithName("Account");
            // Zero fails as well as negative values, so quantity and price must be strictly above
            // zero.
            RuleFor(m => m.Quantity).GreaterThan(decimal.Zero).WithName("Quantity");
            RuleFor(m => m.Price).GreaterThan(decimal.Zero).WithName("Price");
            RuleFor(m => m.CurrencyConversionRate.ConversionRate).GreaterThan(decimal.Zero).WithName("Currency");
            // Both bounds are inclusive, so a date equal to MinDate or MaxDate passes.
            RuleFor(m => m.TransactionDateTime).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName("Transaction Date");
        });
    }
}

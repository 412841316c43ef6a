/*
 * Defines validation for trade expense formula objects inside one named FluentValidation rule set,
 * so these rules run only when a caller selects that rule set. It requires the brokerage formula,
 * the formula and the name, bounds the text lengths, checks that the formula's domain matches the
 * default position entry, and requires a non-negative order.
 */
using FluentValidation;

public sealed class TradeExpenseFormulaValidator : FluentValidation.AbstractValidator<PortfolioManager.DatabaseModel.TradeExpenseFormulaObject>
{
    public TradeExpenseFormulaValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () => {
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.BrokerageFormulaObject).NotNull().WithName(ResourceStrings.Lookup(-467427572));
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.Name).NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
            // Description has no NotNull rule, only a 0 to 2048 length bound.
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.Description).Length(0, 2048).WithName(ResourceStrings.Lookup(-467417051));
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.FormulaObject).NotNull().WithName(ResourceStrings.Lookup(-467431004));
            // A null FormulaObject fails both this rule and the NotNull rule above, so it produces
            // two errors.
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.FormulaObject).Must(formulaObject => {
                if(formulaObject == null)
                {
                    return false;
                }
                // Compares the formula's base domain with that of the current catalog's default
                // position entry.
                return DomainCatalog.IsSameDomain(DomainCatalog.Current().GetDefaultPositionEntry(), formulaObject.BaseDomainEntry);
            }).WithMessage(ResourceStrings.Lookup(-467637630));
            RuleFor(tradeExpenseFormulaObject => tradeExpenseFormulaObject.Order).GreaterThanOrEqualTo(0).WithName(ResourceStrings.Lookup(-467430495));
        });
    }
}

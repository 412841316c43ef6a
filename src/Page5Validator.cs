/*
 * Requires the account, trade groups and brokerage formula selected on Page5Model to be non-null.
 * The rules belong to a named rule set, so they run only when that rule set is requested.
 */
using FluentValidation;
using PortfolioManager.UI.Window.ImportTransaction;

public sealed class Page5Validator : AbstractValidator<Page5Model>
{
    public Page5Validator()
    {
        this.RuleSet("PortfolioManager.UI.Window.ImportTransaction.Page5Model", () => {
            this.RuleFor(spm => spm.SelectedAccountObject).NotNull().WithName(ResourceStrings.Lookup(-467427368));
            this.RuleFor(spm => spm.SelectedTradeGroupObjects).NotNull().WithName(ResourceStrings.Lookup(-467640257));
            this.RuleFor(spm => spm.SelectedBrokerageFormulaObject).NotNull().WithName(ResourceStrings.Lookup(-467427572));
        });
    }
}

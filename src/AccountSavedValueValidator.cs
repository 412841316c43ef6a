using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class AccountSavedValueValidator : RuleSetValidator<AccountSavedValueObject>
{
    public AccountSavedValueValidator()
    {
        RuleSet(RULESET_DEFAULT, () =>
        {
            // WithName makes failure messages say "Account" instead of the property name.
            RuleFor(c => c.Value)
                .NotNull().WithName("Account");
        });
    }
}

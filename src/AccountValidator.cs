using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of an account: the "Value" set runs when an account is saved (AccountObjectValidator),
/// the "SelfValidation" set while it is edited (AccountObject.SelfValidate). Both check the same
/// fields: an owner and a currency are set, the name is 1 to 64 characters and the description at
/// most 2048, as the columns allow.
/// </summary>
public sealed class AccountValidator : AbstractValidator<AccountObject>
{
    public AccountValidator()
    {
        RuleSet("Value", AddRules);
        RuleSet("SelfValidation", AddRules);
    }

    private void AddRules()
    {
        RuleFor(a => a.UserObject).NotNull();
        RuleFor(a => a.CurrencyObject).NotNull();
        RuleFor(a => a.Name).NotNull().Length(1, 64);
        RuleFor(a => a.Description).Length(0, 2048);
    }
}

using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Min, max and default checks run only under the change-validation rule set, so validating without
/// that set skips them.
/// </summary>
public sealed class DecimalParameterObjectValidator : ParameterValidator<DecimalParameterObject>
{
    public DecimalParameterObjectValidator()
    {
        RuleSet(Constants.ChangeValidation, () =>
        {
            // Min must be strictly below max, so equal bounds fail both this rule and the next.
            RuleFor(x => x.MinValue)
                .LessThan(x => x.MaxValue)
                .WithName("Min. Value");

            RuleFor(x => x.MaxValue)
                .GreaterThan(x => x.MinValue)
                .WithName("Max. Value");

            // The default may sit on either bound, for example min 1, max 5 and default 5 passes.
            RuleFor(x => x.DefaultValue)
                .GreaterThanOrEqualTo(x => x.MinValue)
                .LessThanOrEqualTo(x => x.MaxValue)
                .WithName("Default Value");
        });
    }
}

public sealed class AccountTestingValueObjectValidator : TestingValueValidator<AccountTestingValueObject>
{
    public AccountTestingValueObjectValidator()
    {
        RuleSet(Constants.ChangeValidation, () =>
        {
            // A null account fails here; any chosen account passes.
            RuleFor(x => x.Value)
                .NotNull()
                .WithName("Account");
        });
    }
}

/*
 * Base validator for TestingValueBaseObject types, checking Name inside one named FluentValidation
 * rule set.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public abstract class TestingValueValidator<T_group> : AbstractValidator<T_group>
    where T_group : TestingValueBaseObject
{
    protected TestingValueValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            // Name must be non-null and 1 to 64 characters long, and messages label it with a
            // resource string.
            RuleFor(group => group.Name)
                .NotNull().Length(1, 64).WithName(ResourceStrings.Lookup(-467430428));
        });
    }
}

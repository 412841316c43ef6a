/*
 * Checks integer parameter objects with FluentValidation rules applied only when their named rule
 * set is selected.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class IntegerParameterValidator : ParameterValidator<IntegerParameterObject>
{
    public IntegerParameterValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(p => p.MinValue).LessThan(p => p.MaxValue).WithName("MinValue");
            RuleFor(p => p.MaxValue).GreaterThan(p => p.MinValue).WithName("MaxValue");
            // Inclusive bounds: with MinValue 1 and MaxValue 10, defaults 1 and 10 pass, 11 fails.
            RuleFor(p => p.DefaultValue).GreaterThanOrEqualTo(p => p.MinValue).LessThanOrEqualTo(p => p.MaxValue).WithName("Default value");
        });
    }
}

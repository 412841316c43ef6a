/*
 * Checks a double parameter's range in one named rule set: the minimum must be strictly below the
 * maximum, the maximum strictly above the minimum, and the default inside the closed range. For
 * example, min 0, max 10, default 10 passes, while min 5, max 5 fails both range rules.
 */
using FluentValidation;

using PortfolioManager.DatabaseModel.Formula;

public sealed class DoubleParameterValidator : ParameterValidator<DoubleParameterObject>
{
    public DoubleParameterValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(doubleParameterObject => doubleParameterObject.MinValue).LessThan(doubleParameterObject => doubleParameterObject.MaxValue).WithName(ResourceStrings.Lookup(-467637401));
            RuleFor(doubleParameterObject => doubleParameterObject.MaxValue).GreaterThan(doubleParameterObject => doubleParameterObject.MinValue).WithName(ResourceStrings.Lookup(-467637385));
            RuleFor(doubleParameterObject => doubleParameterObject.DefaultValue).GreaterThanOrEqualTo(doubleParameterObject => doubleParameterObject.MinValue).LessThanOrEqualTo(doubleParameterObject => doubleParameterObject.MaxValue).WithName(ResourceStrings.Lookup(-467637258));
        });
    }
}

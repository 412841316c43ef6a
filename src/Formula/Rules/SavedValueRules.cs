using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

// The rules stand in the rule set SavedValueObjectsValidator asks for ("Name").

/// <summary>
/// A saved integer value must lie within its parameter's range, both ends allowed.
/// </summary>
public sealed class IntegerSavedValueRules : RuleSetValidator<IntegerSavedValueObject>
{
    public IntegerSavedValueRules()
    {
        RuleSet("Name", () =>
        {
            RuleFor(v => v.Value)
                .GreaterThanOrEqualTo(v => v.IntegerParameterObject.MinValue)
                .LessThanOrEqualTo(v => v.IntegerParameterObject.MaxValue)
                .WithName(nameof(IntegerSavedValueObject.Value));
        });
    }
}

/// <summary>
/// A saved double value must lie within its parameter's range, both ends allowed.
/// </summary>
public sealed class DoubleSavedValueRules : RuleSetValidator<DoubleSavedValueObject>
{
    public DoubleSavedValueRules()
    {
        RuleSet("Name", () =>
        {
            RuleFor(v => v.Value)
                .GreaterThanOrEqualTo(v => v.DoubleParameterObject.MinValue)
                .LessThanOrEqualTo(v => v.DoubleParameterObject.MaxValue)
                .WithName(nameof(DoubleSavedValueObject.Value));
        });
    }
}

/// <summary>
/// A saved string value must be set and hold at most 256 characters, as a string parameter's
/// default (StringParameterValidator).
/// </summary>
public sealed class StringSavedValueValidator : RuleSetValidator<StringSavedValueObject>
{
    public StringSavedValueValidator()
    {
        RuleSet("Name", () =>
        {
            RuleFor(v => v.Value).NotNull().Length(0, 256).WithName(nameof(StringSavedValueObject.Value));
        });
    }
}

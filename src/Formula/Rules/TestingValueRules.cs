using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// The save rules of a integer testing value: the shared name rule (any value of the type is valid).
/// </summary>
public sealed class IntegerTestingValueRules : TestingValueValidator<IntegerTestingValueObject>
{
}

/// <summary>
/// The save rules of a double testing value: the shared name rule (any value of the type is valid).
/// </summary>
public sealed class DoubleTestingValueRules : TestingValueValidator<DoubleTestingValueObject>
{
}

/// <summary>
/// The save rules of a decimal testing value: the shared name rule (any value of the type is valid).
/// </summary>
public sealed class DecimalTestingValueRules : TestingValueValidator<DecimalTestingValueObject>
{
}

/// <summary>
/// The save rules of a bool testing value: the shared name rule (any value of the type is valid).
/// </summary>
public sealed class BoolTestingValueRules : TestingValueValidator<BoolTestingValueObject>
{
}

/// <summary>
/// A String testing value's Value must be set and hold at most 256 characters.
/// </summary>
public sealed class StringTestingValueRules : TestingValueValidator<StringTestingValueObject>
{
    public StringTestingValueRules()
    {
        RuleSet(TransactionAction.Save, () => RuleFor(x => x.Value).NotNull().Length(0, 256).WithName("Value"));
    }
}

/// <summary>
/// A Enum testing value's TypeName must name its enum type.
/// </summary>
public sealed class EnumTestingValueRules : TestingValueValidator<EnumTestingValueObject>
{
    public EnumTestingValueRules()
    {
        RuleSet(TransactionAction.Save, () => RuleFor(x => x.TypeName).NotEmpty().WithName("TypeName"));
    }
}

/// <summary>
/// A TradeGroup testing value's Value must be set.
/// </summary>
public sealed class TradeGroupTestingValueRules : TestingValueValidator<TradeGroupTestingValueObject>
{
    public TradeGroupTestingValueRules()
    {
        RuleSet(TransactionAction.Save, () => RuleFor(x => x.Value).NotNull().WithName("Value"));
    }
}

/// <summary>
/// A TradeGroups testing value's Value must be set.
/// </summary>
public sealed class TradeGroupsTestingValueRules : TestingValueValidator<TradeGroupsTestingValueObject>
{
    public TradeGroupsTestingValueRules()
    {
        RuleSet(TransactionAction.Save, () => RuleFor(x => x.Value).NotNull().WithName("Value"));
    }
}

/// <summary>
/// A WatchList testing value's Value must be set.
/// </summary>
public sealed class WatchListTestingValueRules : TestingValueValidator<WatchListTestingValueObject>
{
    public WatchListTestingValueRules()
    {
        RuleSet(TransactionAction.Save, () => RuleFor(x => x.Value).NotNull().WithName("Value"));
    }
}

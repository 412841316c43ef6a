using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// The rules of a formula (FormulaObjectValidator): a name of 1 to 64 characters and a
/// description of at most 2048; the code is checked by compiling it, not here. They stand in the
/// rule set the validator asks for ("Name").
/// </summary>
public sealed class FormulaRules : RuleSetValidator<FormulaObject>
{
    public FormulaRules()
    {
        RuleSet("Name", () =>
        {
            RuleFor(formula => formula.Name).NotNull().Length(1, 64).WithName("Name");
            RuleFor(formula => formula.Description).Length(0, 2048).WithName("Description");
        });
    }
}

/// <summary>
/// The rules of an include of a formula (IncludeObjectValidator): a name of 1 to 64 characters;
/// its code is compiled by the validator and its uniqueness checked there. They stand in the rule
/// set the validator asks for ("Name").
/// </summary>
public sealed class IncludeRules : RuleSetValidator<IncludeObject>
{
    public IncludeRules()
    {
        RuleSet("Name", () =>
        {
            RuleFor(include => include.Name).NotNull().Length(1, 64).WithName("Name");
        });
    }
}

/// <summary>
/// The rule set names the validators pass to FluentValidation.
/// </summary>
public static class FluentValidatorConstants
{
    /// <summary>
    /// FluentValidation's name for "every rule set": rules declared under it run whatever rule
    /// sets the caller asks for.
    /// </summary>
    public const string AllRuleSet = "*";
}

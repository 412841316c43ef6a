using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Rules of a formula ("Name" rule set, as FormulaObjectValidator asks): a name of 1 to 64
/// characters, a description of at most 2048 and code of at most 65536, the sizes of its columns.
/// </summary>
public sealed class FormulaRules : AbstractValidator<FormulaObject>
{
    public FormulaRules()
    {
        RuleSet("Name", () =>
        {
            RuleFor(x => x.Name).NotNull().Length(1, 64).WithName("name");
            RuleFor(x => x.Description).Length(0, 2048).WithName("description");
            RuleFor(x => x.Code).Length(0, 65536).WithName("code");
        });
    }
}

using FluentValidation;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Rules of a custom grid column ("Value" rule set, as CustomGridColumnObjectValidator asks):
/// a name of 1 to 64 characters, a description of at most 2048 and a formula.
/// </summary>
public sealed class CustomGridColumnValidator : AbstractValidator<CustomGridColumnObject>
{
    public CustomGridColumnValidator()
    {
        RuleSet("Value", () =>
        {
            RuleFor(x => x.Name).NotNull().Length(1, 64).WithName("name");
            RuleFor(x => x.Description).Length(0, 2048).WithName("description");
            RuleFor(x => x.FormulaObject).NotNull().WithName("formula");
        });
    }
}

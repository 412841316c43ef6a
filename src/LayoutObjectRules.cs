/*
 * Validates a layout on save: the name must be 1 to 64 characters and the description at most
 * 2048.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class LayoutObjectRules : AbstractValidator<LayoutObject>
{
    public LayoutObjectRules()
    {
        RuleSet("SaveLayout", () =>
        {
            RuleFor(x => x.Name).NotNull().Length(1, 64).WithName("Stock Code");

            RuleFor(x => x.Description).Length(0, 2048).WithName("Description");
        });
    }
}

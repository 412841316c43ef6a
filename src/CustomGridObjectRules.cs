using FluentValidation;
using FluentValidation.Results;
using PortfolioManager.DatabaseModel;

public sealed class CustomGridObjectRules : AbstractValidator<CustomGridObject>
{
    public CustomGridObjectRules()
    {
        // These rules run only when the "create" rule set is requested; a plain validation call
        // skips them.
        RuleSet("create", () =>
        {
            // Name must be present and 1 to 64 characters long.
            RuleFor(x => x.Name).NotNull().Length(1, 64).WithName("name");
            // Description may be empty; a null description passes the length rule.
            RuleFor(x => x.Description).Length(0, 2048).WithName("description");
        });
    }
}

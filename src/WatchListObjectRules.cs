/*
 * Validates a WatchListObject's name and description, but only when the Composite rule set is
 * requested.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class WatchListObjectRules : AbstractValidator<WatchListObject>
{
    public WatchListObjectRules()
    {
        RuleSet(@"Composite", delegate ()
        {
            RuleFor(o => o.Name).NotNull().Length(1, 64).WithName(@"Watch List Name");
            RuleFor(o => o.Description).Length(0, 2048).WithName(@"Description");
        });
    }
}

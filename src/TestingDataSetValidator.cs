/*
 * Within a rule set named after TestingDataSetObject, requires a user and a non-null name of 1 to
 * 64 characters, and limits the description to 2048 characters.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TestingDataSetValidator : AbstractValidator<TestingDataSetObject>
{
    public TestingDataSetValidator()
    {
        this.RuleSet("PortfolioManager.DatabaseModel.Formula.TestingDataSetObject", () => {
            this.RuleFor(spm => spm.UserObject).NotNull().WithName(ResourceStrings.Lookup(-467638237));
            this.RuleFor(spm => spm.Name).NotNull().Length(1, 64).WithName("Name");
            this.RuleFor(spm => spm.Description).Length(0, 2048).WithName("Description");
        });
    }
}

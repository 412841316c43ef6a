/*
 * Validates a string parameter under the "Default" rule set, and reports failures under the name
 * "Value".
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class StringParameterValidator : ParameterValidator<StringParameterObject>
{
    #region StringParameterValidator()

    public StringParameterValidator()
    {
        RuleSet("Default", this.SetValidation);
    }

    #endregion
    #region SetValidation()

    private void SetValidation()
    {
        // The default value must not be null, but may be empty; it can be at most 256 characters
        // long.
        RuleFor(r => r.DefaultValue).NotNull().Length(0, 256).WithName("Value");
    }

    #endregion
}

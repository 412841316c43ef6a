/*
 * Validation rules for parameter objects, grouped under one named rule set, so they run only when
 * a validation selects that set. Name must be non-null, 1 to 64 characters and match the pattern;
 * Description may be up to 2048 characters.
 */
using PortfolioManager.DatabaseModel.Formula;
using FluentValidation;

public abstract class ParameterValidator<TParameterBaseObject> : AbstractValidator<TParameterBaseObject>
    where TParameterBaseObject : ParameterBaseObject
{
    #region Constructor(s)

    protected ParameterValidator()
    {
        RuleSet(ResourceStrings.Lookup(-467416225), () =>
        {
            RuleFor(parameter => parameter.Name).NotNull().Length(1, 64).Matches("^[a-zA-z0-9 #_/\\-\\+]*$").WithName("Name");

            RuleFor(parameter => parameter.Description).Length(0, 2048).WithName("Description");
        });
    }

    #endregion Constructor(s)
}

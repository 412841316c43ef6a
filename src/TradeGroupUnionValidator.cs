using FluentValidation;

using PortfolioManager.DatabaseModel;


/// <summary>
/// Trade group data validator
/// </summary>
public sealed class TradeGroupUnionValidator : AbstractValidator<TradeGroupUnionObject>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TradeGroupUnionValidator"/> class.
    /// </summary>
    public TradeGroupUnionValidator()
    {
        this.RuleSet("ModelObjectAddRuleSet", delegate
        {
            // These rules apply only when the ModelObjectAddRuleSet rule set is selected during
            // validation.
            base.RuleFor(((TradeGroupUnionObject group) => group.CurrencyObject)).NotNull().WithName("Default Currency");
            // A name must be present and 1 to 64 characters long.
            base.RuleFor(((TradeGroupUnionObject group) => group.Name)).NotNull().Length(1, 64).WithName("Name");
            // Length 0 to 2048 allows an empty description; FluentValidation's Length rule passes
            // a null one too.
            base.RuleFor(((TradeGroupUnionObject group) => group.Description)).Length(0, 2048).WithName("Description");
        });
    }
}

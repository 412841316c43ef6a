using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;

/// <summary>
/// Rules of an alert. They run only under the "Value" rule set, the one AlertObjectValidator
/// names.
/// </summary>
public sealed class AlertValidator : AbstractValidator<AlertObject>
{
    public AlertValidator()
    {
        RuleSet("Value", DefineRules);
    }

    private void DefineRules()
    {
        // The column holds at most 64 characters and the name is unique, so it may not be empty.
        RuleFor(alert => alert.Name)
            .NotNull()
            .Length(1, 64)
            .WithName("Name");
        // Null passes: Length ignores null.
        RuleFor(alert => alert.Description)
            .Length(0, 2048)
            .WithName("Description");
        // The alert scanner evaluates both formulas for every object, so neither may be missing,
        // and both must be written for the objects the alert type checks (the editor offers only
        // those).
        RuleFor(alert => alert.ConditionFormulaObject)
            .NotNull()
            .WithName("Condition formula");
        RuleFor(alert => alert.ConditionFormulaObject)
            .Must(HasAlertDomain)
            .WithMessage("The condition formula does not match the alert type");
        RuleFor(alert => alert.MessageFormulaObject)
            .NotNull()
            .WithName("Message formula");
        RuleFor(alert => alert.MessageFormulaObject)
            .Must(HasAlertDomain)
            .WithMessage("The message formula does not match the alert type");
    }

    /// <summary>
    /// A missing formula passes here; the NotNull rules report it.
    /// </summary>
    private static bool HasAlertDomain(AlertObject alert, FormulaObject formula)
    {
        if (formula == null)
        {
            return true;
        }
        BaseDomainEntry alertEntry = DomainCatalog.Current().GetEntryForAlertType(alert.AlertType);
        return DomainCatalog.IsSameDomain(alertEntry, formula.BaseDomainEntry);
    }
}

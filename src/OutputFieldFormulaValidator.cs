/*
 * FluentValidation rules for an output field formula object, registered under one named rule set.
 * They require a name and category of 1 to 64 characters, limit the description to 2048, require a
 * positive order, and require a formula whose domain matches the catalog's default instrument
 * entry.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;

public sealed class OutputFieldFormulaValidator : AbstractValidator<OutputFieldFormulaObject>
{
    public OutputFieldFormulaValidator()
    {
        // The rules in DefineRules apply only when a caller validates with this rule set's name.
        RuleSet(ResourceStrings.Lookup(-467416225), DefineRules);
    }

    private void DefineRules()
    {
        RuleFor(field => field.Name)
            .NotNull()
            .Length(1, 64)
            .WithName(ResourceStrings.Lookup(-467430428));
        // Description has no NotNull rule, and FluentValidation's Length passes null, so a missing
        // description is accepted.
        RuleFor(field => field.Description)
            .Length(0, 2048)
            .WithName(ResourceStrings.Lookup(-467417051));
        RuleFor(field => field.Category)
            .NotNull()
            .Length(1, 64)
            .WithName(ResourceStrings.Lookup(-467416658));
        RuleFor(field => field.FormulaObject)
            .NotNull()
            .WithName(ResourceStrings.Lookup(-467431004));
        // A null formula fails both this rule and the NotNull rule above, so it reports two
        // errors.
        RuleFor(field => field.FormulaObject)
            .Must(HasMatchingDomain)
            .WithMessage(ResourceStrings.Lookup(-467637630));
        RuleFor(field => field.Order)
            .GreaterThan(0)
            .WithName(ResourceStrings.Lookup(-467430495));
    }

    private static bool HasMatchingDomain(FormulaObject formula)
    {
        if (formula == null)
        {
            return false;
        }
        // The comparison uses the catalog's current default entry, so the result depends on
        // catalog state when validation runs.
        BaseDomainEntry defaultEntry = DomainCatalog.Current().GetDefaultInstrumentEntry();
        return DomainCatalog.IsSameDomain(defaultEntry, formula.BaseDomainEntry);
    }
}

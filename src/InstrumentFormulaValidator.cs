/*
 * Under the ObjectValidation rule set only, requires a non-null Name of 1–64 characters and a
 * Description of at most 2048. FluentValidation length rules skip null, so a null Description
 * passes.
 */
using FluentValidation;
using Newtonsoft.Json;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;

public sealed class InstrumentFormulaValidator : AbstractValidator<InstrumentFormulaObject> {
    public InstrumentFormulaValidator() 
        : base() {
        RuleSet(nameof(ValidationRuleSet.ObjectValidation), delegate {
            RuleFor(a => a.Name).NotNull().Length(1, 64).WithName(nameof(InstrumentFormulaObject.Name));
            RuleFor(a => a.Description).Length(0, 2048).WithName(nameof(InstrumentFormulaObject.Description));
        });
    }
}

using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Rules of a currency conversion map, run under the save rule set.
/// </summary>
public sealed class CurrencyConversionMapValidator : AbstractValidator<CurrencyConversionMapObject>
{
    public CurrencyConversionMapValidator()
    {
        RuleSet(TransactionAction.Save, DefineRules);
    }

    private void DefineRules()
    {
        RuleFor(map => map.SourceCurrencyObject)
            .NotNull()
            .WithName("Source currency");
        RuleFor(map => map.TargetCurrencyObject)
            .NotNull()
            .WithName("Target currency");
        // The converter always evaluates the map's formula (the currency-pair quote is only an
        // input of it), and the editor offers only formulas of the default amount domain.
        RuleFor(map => map.CurrencyConversionFormulaObject)
            .NotNull()
            .WithName("Conversion formula");
        RuleFor(map => map.CurrencyConversionFormulaObject)
            .Must(HasAmountDomain)
            .WithMessage("The conversion formula is not an amount formula");
    }

    /// <summary>
    /// A missing formula passes here; the NotNull rule reports it.
    /// </summary>
    private static bool HasAmountDomain(FormulaObject formula)
    {
        if (formula == null)
        {
            return true;
        }
        BaseDomainEntry amountEntry = DomainCatalog.Current().GetDefaultAmountEntry();
        return DomainCatalog.IsSameDomain(amountEntry, formula.BaseDomainEntry);
    }
}

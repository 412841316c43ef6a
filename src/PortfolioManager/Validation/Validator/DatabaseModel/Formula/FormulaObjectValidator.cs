/*
 * Validates a formula. Once its "Name" rules pass, it checks that its domain still exists in the
 * current catalog and that any non-blank code passes the class integrity check. Optionally it also
 * checks that no other formula shares its name.
 */
using System;
using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Validation.Validator.DatabaseModel.Formula
{
    public sealed class FormulaObjectValidator : ValidatorBase
    {
        public FormulaObjectValidator(FormulaObject formulaObject, bool checkForDuplicates)
        {
            string widgetName = string.IsNullOrWhiteSpace(formulaObject.Name) ? "unknown formula" : $"Formula {formulaObject.Name}";
            if (!ValidateObject<FormulaObject, FormulaRules>(widgetName, formulaObject, "Name"))
            {
                return;
            }

            // From here on no check returns early, so one call can report a missing domain, bad
            // code and a duplicate name together.
            if (!DomainCatalog.Current().GetDomainsById().ContainsKey(formulaObject.DomainKey))
            {
                AddError(widgetName, "Selected domain is no longer available");
            }

            // Blank code skips this check; on failure the exception's message becomes the error
            // text.
            if (!string.IsNullOrWhiteSpace(formulaObject.Code) && !CsvServices.GetInstance().VerifyClassIntegrity(formulaObject.Code, out Exception exception))
            {
                AddError(widgetName, exception.Message);
            }

            if (checkForDuplicates && FormulaListViewModel.QueryFormulasByName(formulaObject.UnitOfWork, true, formulaObject.Name).Any(x => x != formulaObject))
            {
                AddError(widgetName, "The name is already used by another formula");
            }
        }
    }
}

/*
 * Validates an include among its sibling includes. After the "Name" rules pass, any non-blank code
 * must pass the class integrity check, and the name must not repeat in the given collection.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Validation.Validator.DatabaseModel.Formula
{
    public sealed class IncludeObjectValidator : ValidatorBase
    {
        public IncludeObjectValidator(IEnumerable<IncludeObject> includeObjects, IncludeObject includeObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(includeObject.Name) ? "unknown formula" : $"Formula {includeObject.Name}";
            if (!ValidateObject<IncludeObject, IncludeRules>(widgetName, includeObject, "Name"))
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(includeObject.Code) && !CsvServices.GetInstance().VerifyClassIntegrity(includeObject.Code, out System.Exception exception))
            {
                AddError(widgetName, exception.Message);
            }

            // Names compare case-sensitively and the include itself is skipped, so the collection
            // may already contain it; "Calc" and "calc" do not clash.
            if (includeObjects.Any(x => x.Name == includeObject.Name && x != includeObject))
            {
                AddError(widgetName, ResourceStrings.Lookup(-467641844));
            }
        }
    }
}

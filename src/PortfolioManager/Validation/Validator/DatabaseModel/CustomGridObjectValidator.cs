/*
 * Validates a custom grid. Its "Name" rule checks must pass first. Only then, and only when
 * requested, is its name checked against other grids returned by the grid list query.
 */
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class CustomGridObjectValidator : ValidatorBase
    {
        public CustomGridObjectValidator(CustomGridObject cgo, bool checkForDuplicates)
        {
            string widgetName = string.IsNullOrWhiteSpace(cgo.Name) ? "unknown grid" : $"Grid {cgo.Name}";

            if (!ValidateObject<CustomGridObject, CustomGridObjectRules>(widgetName, cgo, "Name"))
            {
                return;
            }

            // The query may return cgo itself, so only other grids count as duplicates.
            if (checkForDuplicates && CustomGridListController.QueryCustomGridByName(cgo.UnitOfWork, true, cgo.Name).Any(x => x != cgo))
            {
                AddError(widgetName, "The name is already used by another grid");
            }
        }
    }
}

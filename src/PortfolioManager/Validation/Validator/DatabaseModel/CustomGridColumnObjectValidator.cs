/*
 * Checks a grid column against its rules. Only when they pass does it flag the column if another
 * column in the supplied set has the same name.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class CustomGridColumnObjectValidator : ValidatorBase
  {
    public CustomGridColumnObjectValidator(IEnumerable<CustomGridColumnObject> otherObjects, CustomGridColumnObject dataObject)
    {
      string errorSource;
      if (string.IsNullOrWhiteSpace(dataObject.Name))
        errorSource = "Column";
      else
        errorSource = string.Format("Column '{0}'", dataObject.Name);

      if (ValidateObject<CustomGridColumnObject, CustomGridColumnValidator>(errorSource, dataObject, "Value"))
      {
        // The name comparison is case sensitive, and the column itself is left out, so the set may
        // include it.
        if (otherObjects.Any(i => i.Name == dataObject.Name && i != dataObject))
          AddError(errorSource, "Duplicate column detected");
      }
    }
  }
}

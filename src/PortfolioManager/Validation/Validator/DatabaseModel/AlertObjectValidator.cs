/*
 * Checks an alert against its rules. Only when they pass and duplicate checking is on does it
 * report another alert that shares the name.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class AlertObjectValidator : ValidatorBase
  {
    public AlertObjectValidator(AlertObject dataObject, bool checkDuplicates)
    {
      string errorSource;
      // A blank or whitespace name falls back to the bare label, so errors still have a readable
      // source.
      if (string.IsNullOrWhiteSpace(dataObject.Name))
        errorSource = "Alert";
      else
        errorSource = string.Format("Alert '{0}'", dataObject.Name);

      if (ValidateObject<AlertObject, AlertValidator>(errorSource, dataObject, "Value"))
      {
        if (checkDuplicates)
        {
          if (AlertManager.QueryAlerts(dataObject.UnitOfWork, true, dataObject.Name).Any(i => i != dataObject))
            AddError(errorSource, "Duplicate alert detected");
        }
      }
    }
  }
}

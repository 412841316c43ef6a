/*
 * Checks a brokerage formula against its rules. Only when those pass and duplicate checking is
 * requested does it flag another formula with the same name, reported under the "Holding Formula"
 * label.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class BrokerageFormulaObjectValidator : ValidatorBase
  {
    public BrokerageFormulaObjectValidator(BrokerageFormulaObject dataObject, bool checkDuplicates)
    {
      string errorSource;
      if (string.IsNullOrWhiteSpace(dataObject.Name))
        errorSource = "Holding Formula";
      else
        errorSource = string.Format("Holding Formula '{0}'", dataObject.Name);

      if (ValidateObject<BrokerageFormulaObject, BrokerageFormulaValidator>(errorSource, dataObject, "Value"))
      {
        if (checkDuplicates)
        {
          // The formula itself is left out, so only a second formula with that name counts.
          if (BrokerageFormulaCache.QueryFormulasByNameOrdered(dataObject.UnitOfWork, true, dataObject.Name).Any(i => i != dataObject))
            AddError(errorSource, "Duplicate formula detected");
        }
      }
    }
  }
}

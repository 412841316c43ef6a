/*
 * Checks a currency against its rules. Only when they pass and duplicates are requested does it
 * run two lookups, one by name and one by code, each leaving out the currency itself.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class CurrencyObjectValidator : ValidatorBase
  {
    public CurrencyObjectValidator(CurrencyObject dataObject, bool checkDuplicates)
    {
      string errorSource = string.IsNullOrWhiteSpace(dataObject.Name) ? "Currency" : string.Format("Currency '{0}'", dataObject.Name);
      if (ValidateObject<CurrencyObject, CurrencyObjectRules>(errorSource, dataObject, "Value"))
      {
        if (checkDuplicates)
        {
          if (CurrencyCatalog.QueryByName(dataObject.UnitOfWork, true, dataObject.Name).Any(i => i != dataObject))
            AddError(errorSource, "Duplicate currency detected");
          // The two checks are independent, so a currency that clashes on both name and code gets
          // two errors.
          if (CurrencyCatalog.QueryByCode(dataObject.UnitOfWork, true, dataObject.Code).Any(i => i != dataObject))
            AddError(errorSource, "Duplicate currency code detected");
        }
      }
    }
  }
}

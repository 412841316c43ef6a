/*
 * Checks an account against its rules. Only when those pass and duplicate checking is requested
 * does it flag another account of the same user that has the same name.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed class AccountObjectValidator : ValidatorBase
  {
    public AccountObjectValidator(AccountObject dataObject, bool checkDuplicates)
    {
      string errorSource = string.IsNullOrWhiteSpace(dataObject.Name) ? "Account" : string.Format("Account name '{0}'", dataObject.Name);

      if (ValidateObject<AccountObject, AccountValidator>(errorSource, dataObject, "Value"))
      {
        if (checkDuplicates)
        {
          // Leaving out the account itself stops it from counting as its own duplicate.
          if (AccountManager.QueryUserAccounts(dataObject.UnitOfWork, true, dataObject.UserObject.TypeSafeUserObjectID, dataObject.Name).Any(i => i != dataObject))
            AddError(errorSource, "Duplicate account detected");
        }
      }
    }
  }
}

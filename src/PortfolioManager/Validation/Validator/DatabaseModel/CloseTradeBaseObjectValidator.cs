/*
 * Shared validation for closing trades runs the trade's rules and then tests the sell quantity
 * list in three ways. Each failed test adds its own error, so all failures are reported together.
 */
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.DatabaseEntityValidator;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public abstract class CloseTradeBaseObjectValidator<ObjectT, ValidatorT> : ValidatorBase where ObjectT : CloseTradeBaseObject where ValidatorT : IObjectValidator<ObjectT>, new()
  {
    protected CloseTradeBaseObjectValidator(string errorSource, ObjectT dataObject, UserSellQuantitiesList userSellQuantitiesList)
    {
      ValidateObject<ObjectT, ValidatorT>(errorSource, dataObject, "Value");
      // A total of zero means no transactions were picked to close against.
      if (userSellQuantitiesList.TotalQuantityToSell == 0)
        AddError(errorSource, "No transactions found to use as closing a position on");

      // These checks run even when the rule check fails or nothing is sold.
      if (!CreatedClosingHoldingValidTransaction(dataObject, userSellQuantitiesList))
        AddError(errorSource, "Transactions detected on or after close sale that have a value > 0");
      if (!CreatedClosingHoldingTransactionWithValidQuantity(userSellQuantitiesList))
        AddError(errorSource, "One or more transaction detected with a sold quantity in excess of allowable amount");
    }

    private static bool CreatedClosingHoldingTransactionWithValidQuantity(UserSellQuantitiesList userSellQuantitiesList)
    {
      foreach (UserSellQuantityBase userSellQuantityViewObject in userSellQuantitiesList.BusinessModels)
      {
        // Stops at the first entry whose projected sold quantity exceeds its allowed maximum.
        // Equal values pass, so 50 projected against 50 allowed is fine.
        if (userSellQuantityViewObject.ProjectedQuantitySold > userSellQuantityViewObject.MaxSoldQuantityAllowed)
          return false;
      }
      return true;
    }

    private static bool CreatedClosingHoldingValidTransaction(CloseTradeBaseObject closeTradeObject, UserSellQuantitiesList userSellQuantitiesList)
    {
      foreach (UserSellQuantityBase userSellQuantityViewObject in userSellQuantitiesList.BusinessModels)
      {
        // Only entries dated strictly after the close are checked, and they fail only if some
        // quantity is to be sold from them.
        if (userSellQuantityViewObject.TransactionDateTime > closeTradeObject.TransactionDateTime)
        {
          if (userSellQuantityViewObject.QuantityToSell > 0)
            return false;
        }
      }
      return true;
    }
  }
}

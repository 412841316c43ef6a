/*
 * Validates an Australian dividend against the "AUB_RuleSet" rules. The second constructor chains
 * to the first and also checks that the assigned income quantities together do not exceed the
 * transaction quantity.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Income.Common;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
  public sealed partial class AustralianDividendObjectValidator : ValidatorBase
  {
    /// <summary>
    /// The base checks: the field rules of the "AUB_RuleSet" rule set.
    /// </summary>
    public AustralianDividendObjectValidator(AustralianDividendObject dataObject)
    {
      ValidateObject<AustralianDividendObject, AustralianDividendValidator>("Australian Dividend", dataObject, "AUB_RuleSet");
    }

    public AustralianDividendObjectValidator(AustralianDividendObject dataObject, IEnumerable<AssignedIncomeQuantityModel> assignedQuantity) : this(dataObject)
    {
      var totalAssignedQuantity = assignedQuantity.Sum(i => i.Quantity);
      // Equality is allowed: assigning 100 against a quantity of 100 passes, while 101 fails. An
      // empty list sums to zero.
      if (totalAssignedQuantity > dataObject.Quantity)
        AddError("Assigned Quantity", "Total assigned quantity can not exceed total transaction quantity");
    }
  }
}

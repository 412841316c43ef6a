/*
 * Validates a dividend against its "ValidData" rules. The second constructor also checks that the
 * assigned quantities do not exceed the dividend's own quantity.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Income.Common;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed partial class DividendObjectValidator : ValidatorBase
    {
        /// <summary>
        /// The base dividend checks: the field rules of the "ValidData" rule set.
        /// </summary>
        public DividendObjectValidator(DividendObject dividendObject)
        {
            ValidateObject<DividendObject, DividendValidator>("Dividend", dividendObject, "ValidData");
        }

        public DividendObjectValidator(DividendObject dividendObject, IEnumerable<AssignedIncomeQuantityModel> assignedIncomeQuantityModels) : this(dividendObject)
        {
            // Runs after the chained base checks, even when they failed. For example, assigned 40
            // + 70 = 110 against a quantity of 100 is an error, while exactly 100 passes.
            if (assignedIncomeQuantityModels.Sum(m => m.Quantity) > dividendObject.Quantity)
            {
                AddError("<unknown dividend element>", "The calculated quantity exceeds the real quantity");
            }
        }
    }
}

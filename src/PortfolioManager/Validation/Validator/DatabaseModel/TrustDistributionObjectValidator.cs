/*
 * Validates a trust distribution. An optional second check makes sure the quantities already
 * assigned to income do not exceed the distribution's own quantity.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Income.Common;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed partial class TrustDistributionObjectValidator : ValidatorBase
{
    /// <summary>
    /// The base checks: the field rules of the "All" rule set.
    /// </summary>
    public TrustDistributionObjectValidator(TrustDistributionObject item)
    {
        ValidateObject<TrustDistributionObject, TrustDistributionValidator>(ResourceStrings.Lookup(-467433201), item, "All");
    }

    public TrustDistributionObjectValidator(TrustDistributionObject item, IEnumerable<AssignedIncomeQuantityModel> associatedWithAssignedIncomeQuantityModels)
        : this(item)
    {
        IEnumerable<AssignedIncomeQuantityModel> source = associatedWithAssignedIncomeQuantityModels;
        // Equal totals pass and only a strict excess fails. For example, assigned quantities of 40
        // and 70 sum to 110, which exceeds 100 and gives an error. An empty sequence sums to zero.
        if (source.Sum((AssignedIncomeQuantityModel model) => model.Quantity) > item.Quantity)
        {
            AddError(ResourceStrings.Lookup(-467433201), ResourceStrings.Lookup(-467643596));
        }
    }
}

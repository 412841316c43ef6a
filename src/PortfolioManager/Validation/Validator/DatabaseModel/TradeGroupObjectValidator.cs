/*
 * Validates a trade group and can then report another group of the same user with the same name.
 * Errors are grouped under a label built from the group's name.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class TradeGroupObjectValidator : ValidatorBase
{
    public TradeGroupObjectValidator(TradeGroupObject item, bool checkIfDuplicate)
    {
        string name = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467643509), item.Name) : ResourceStrings.Lookup(-467433133));
        if (ValidateObject<TradeGroupObject, TradeGroupValidator>(name, item, ResourceStrings.Lookup(-467416225)))
        {
            bool checkIfDuplicate2 = checkIfDuplicate;
            // The query passes includeGettingDeleted: true and filters by the item's user and
            // name. Any match other than the item itself counts as a duplicate.
            if (checkIfDuplicate2 && UserTradeGroupsModel.QueryTradeGroupsByName(item.UnitOfWork, includeGettingDeleted: true, item.UserObject, item.Name).Any((TradeGroupObject other) => other != item))
            {
                AddError(name, ResourceStrings.Lookup(-467643501));
            }
        }
    }
}

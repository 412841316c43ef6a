/*
 * Validates a trade group union and can report another union of the same user with the same name.
 * The duplicate query runs only when ValidateObject returns true and checkIfDuplicate is set.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class TradeGroupUnionObjectValidator : ValidatorBase
{
    public TradeGroupUnionObjectValidator(TradeGroupUnionObject item, bool checkIfDuplicate)
    {
        string name = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467643577), item.Name) : ResourceStrings.Lookup(-467529593));
        if (ValidateObject<TradeGroupUnionObject, TradeGroupUnionValidator>(name, item, ResourceStrings.Lookup(-467416225)))
        {
            bool checkIfDuplicate2 = checkIfDuplicate;
            // Results are filtered by the union's user and name, and the item itself is excluded.
            // Any remaining match produces one error, however many duplicates exist.
            if (checkIfDuplicate2 && TradeGroupUnionController.QueryTradeGroupUnions(item.UnitOfWork, true, item.UserObject, item.Name).Any((TradeGroupUnionObject other) => other != item))
            {
                AddError(name, ResourceStrings.Lookup(-467643551));
            }
        }
    }
}

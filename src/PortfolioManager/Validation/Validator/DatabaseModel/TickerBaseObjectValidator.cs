/*
 * Runs the rule class ValidatorT over a ticker object. When asked to, it then reports a duplicate
 * if another ticker in the same market shares its symbol.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// The new() constraint on ValidatorT lets ValidateObject create the rule class for any ticker
/// subtype.
/// </summary>
public class TickerBaseObjectValidator<ObjectT, ValidatorT> : ValidatorBase where ObjectT : TickerBaseObject where ValidatorT : TickerRulesBase<ObjectT>, new()
{
    public TickerBaseObjectValidator(string name, ObjectT item, bool checkIfDuplicate)
    {
        // The duplicate query runs only when ValidateObject returns true and checkIfDuplicate is
        // set. The cast to object makes the comparison by reference, so the item's own stored row
        // never counts as a duplicate.
        if (ValidateObject<ObjectT, ValidatorT>(name, item, ResourceStrings.Lookup(-467416225)) && checkIfDuplicate && TickerCache.QueryTickersByMarketOid<TickerBaseObject>(item.UnitOfWork, true, item.MarketObject.TypeSafeMarketObjectID, item.Symbol).Any((TickerBaseObject other) => (object)other != item))
        {
            AddError(name, ResourceStrings.Lookup(-467643693));
        }
    }
}

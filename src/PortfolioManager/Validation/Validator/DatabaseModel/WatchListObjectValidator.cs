/*
 * Validates a watch list and can then report another watch list with the same name. Errors are
 * grouped under a label built from the list's name, or under a fixed label when the name is blank.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class WatchListObjectValidator : ValidatorBase
{
    public WatchListObjectValidator(WatchListObject item, bool checkIfDuplicate)
    {
        string name = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467546251), item.Name) : ResourceStrings.Lookup(-467431502));
        // Unlike the trade group checks, the name query here is not filtered by user. The item
        // itself is excluded from the matches.
        if (ValidateObject<WatchListObject, WatchListObjectRules>(name, item, ResourceStrings.Lookup(-467416225)) && checkIfDuplicate && WatchListDataSource.QueryWatchListsByName(item.UnitOfWork, true, item.Name).Any((WatchListObject other) => other != item))
        {
            AddError(name, ResourceStrings.Lookup(-467644352));
        }
    }
}

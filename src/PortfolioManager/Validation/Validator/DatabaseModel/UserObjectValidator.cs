/*
 * Validates a user object and can then report another user with the same name. The lookup by name
 * runs only when ValidateObject returns true and checkIfDuplicate is set.
 */
using PortfolioManager.DatabaseModel;
using System.Linq;

namespace PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class UserObjectValidator : ValidatorBase
{
    public UserObjectValidator(UserObject item, bool checkIfDuplicate)
    {
        string name = ((!string.IsNullOrWhiteSpace(item.Name)) ? string.Format(ResourceStrings.Lookup(-467644282), item.Name) : ResourceStrings.Lookup(-467638237));
        // The item itself is excluded from the results, so re-validating an existing user does not
        // count that user as its own duplicate.
        if (ValidateObject<UserObject, UserObjectRules>(name, item, ResourceStrings.Lookup(-467416225)) && checkIfDuplicate && UserDefaultsManager.GetUsersByName(item.UnitOfWork, true, item.Name).Any((UserObject other) => other != item))
        {
            AddError(name, ResourceStrings.Lookup(-467644265));
        }
    }
}

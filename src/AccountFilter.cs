using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Each call adds one more filter; an account must pass all that were added.
/// </summary>
public sealed class AccountFilter : FilterableBusinessModelList<Account>
{
    /// <summary>
    /// Holds the cached business models of all the session user's accounts.
    /// </summary>
    public AccountFilter(IBusinessModelState businessModelState)
        : base(businessModelState)
    {
        AddBusinessModelRange(businessModelState.Session.GetDividends().GetAccounts().DatabaseModelObjectCollection.Select(o => businessModelState.BusinessModelCache.GetAccount(businessModelState, o)).ToList());
    }

    public void FilterByAccountIds(TypeSafeObjectID<AccountObject>[] accountIds)
    {
        // An empty id array matches no account.
        AddFilter(account => accountIds.Contains(account.AccountObject.TypeSafeAccountObjectID));
    }

    public void FilterByAccountNames(string[] names)
    {
        // Names are compared exactly, with case.
        AddFilter(account => names.Contains(account.Name));
    }

    public void FilterOpenAccounts()
    {
        FilterByStatus(AccountStatusType.Open);
    }

    public void FilterClosedAccounts()
    {
        FilterByStatus(AccountStatusType.Closed);
    }

    public void FilterByStatus(AccountStatusType status)
    {
        AddFilter(account => account.Status == status);
    }
}

/*
 * Exposes a formula function that resolves an account identifier to a business-model Account.
 * Name, Description and the single parameter name are read from resource strings.
 * CreateEvaluateDelegate binds a business state into a delegate that calls Evaluate. Evaluate
 * checks its inputs, finds the account object in the session and returns the cached Account built
 * from it.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Core;

public sealed class AccountLookupFunction : IFunction
{
    public static string Name
    {
        get { return ResourceStrings.GetMessage(-467525417); }
    }

    public static string Description
    {
        get { return ResourceStrings.GetMessage(-467525384); }
    }

    public static string[] ParameterNames
    {
        get { return new string[] { ResourceStrings.GetMessage(-467525458) }; }
    }

    public static Delegate CreateEvaluateDelegate(IBusinessModelState businessState)
    {
        // The closure captures businessState, so the null check on it runs only when the delegate
        // is invoked, not when the delegate is created.
        return new Func<TypeSafeObjectID<AccountObject>, Account>(accountId => Evaluate(businessState, accountId));
    }

    public static Account Evaluate(IBusinessModelState businessState, TypeSafeObjectID<AccountObject> accountId)
    {
        if (businessState == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetMessage(-467525442), ResourceStrings.GetMessage(-467524896));
        }

        if (accountId == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetMessage(-467525451), ResourceStrings.GetMessage(-467525568));
        }

        // An identifier that is present but reports IsValid false is rejected before any session
        // lookup.
        if (!accountId.IsValid)
        {
            throw new Exception(ResourceStrings.GetMessage(-467525533));
        }

        AccountObject accountObject;
        if (businessState.Session.TryGetObject<AccountObject>(accountId, out accountObject))
        {
            // The session lookup only finds the stored object; the cache turns it into the Account
            // that is returned.
            return businessState.BusinessModelCache.GetAccount(businessState, accountObject);
        }

        // Reached when the session has no object for the identifier; the message includes the
        // identifier's Oid.
        throw new Exception(string.Format(ResourceStrings.GetMessage(-467525621), ResourceStrings.GetMessage(-467416695), accountId.Oid));
    }
}

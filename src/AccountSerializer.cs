using System.Collections.Generic;
using PortfolioManager.BusinessModel;

/// <summary>
/// Writes an account's values under the variable names of the account domain (DomainCatalog's
/// account entry: name, currency code, number of transactions, balance), for formulas that run on
/// one account.
/// </summary>
public static class AccountSerializer
{
    /// <summary>
    /// Every record gets the same account's values; existing keys are overwritten.
    /// </summary>
    public static void AppendAccountFields(Account account, IEnumerable<IDictionary<string, object>> records)
    {
        foreach (IDictionary<string, object> record in records)
        {
            record[ResourceStrings.Lookup(-467430428)] = account.Name;
            record[ResourceStrings.Lookup(-467529402)] = account.Currency.Code;
            record[ResourceStrings.Lookup(-467528198)] = account.AccountTransactions.TransactionsCount;
            // An unset balance is written as its default, as the other record writers do.
            record[ResourceStrings.Lookup(-467528318)] = account.AccountTransactions.Balance.ValueOrDefault;
        }
    }
}

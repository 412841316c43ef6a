using System.Collections.Generic;
using PortfolioManager.BusinessModel;

/// <summary>
/// Copies an account's fields into each given parameter dictionary, under the names of the
/// domain catalog's account entry.
/// </summary>
public static class AccountSerializer
{
    public static void Fill(Account account, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        AppendAccountFields(account, fieldDictionaries);
    }

    public static void AppendAccountFields(Account account, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        // The balance goes under the marker the accounts grid also shows it by.
        var values = new Dictionary<string, object>
        {
            [ResourceStrings.Lookup(-467430428)] = account.Name,
            [ResourceStrings.Lookup(-467528318)] = account.AccountTransactions.Balance.ValueOrDefault,
        };
        DomainFieldWriter.Write(DomainCatalog.Current().GetAccountEntry(), fieldDictionaries, values);
    }
}

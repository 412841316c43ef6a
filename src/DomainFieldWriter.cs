using System.Collections.Generic;
using PortfolioManager.Formula.Parameter;

/// <summary>
/// Writes one object's fields into parameter dictionaries under the variable names the domain
/// catalog gives its entry. Every variable of the entry is written first with the catalog's
/// default, so a formula finds each name it may use; the values the object holds then replace
/// their defaults.
/// </summary>
internal static class DomainFieldWriter
{
    public static void Write(BaseDomainEntry entry, IEnumerable<IDictionary<string, object>> fieldDictionaries, IDictionary<string, object> values)
    {
        IReadOnlyDictionary<string, object> defaults = DomainCatalog.Current().GetValueDictionary(entry);
        foreach (IDictionary<string, object> dictionary in fieldDictionaries)
        {
            foreach (KeyValuePair<string, object> pair in defaults)
            {
                dictionary[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, object> pair in values)
            {
                dictionary[pair.Key] = pair.Value;
            }
        }
    }
}

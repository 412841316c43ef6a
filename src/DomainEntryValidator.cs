/*
 * Checks that the input dictionary supplies every variable the current domain catalog lists for
 * the given entry, each with a value of exactly that variable's type. The variables are checked in
 * catalog order, and the first missing or mistyped one logs an error and returns false; keys in
 * the input that the catalog does not list are ignored.
 */
using System;
using System.Collections.Generic;

using PortfolioManager.Formula.Parameter;

/// <summary>
/// Extensions for <see cref="DomainEntryBase"/>.
/// </summary>
public static class DomainEntryValidator
{
   /// <summary>
   /// Checks the input.
   /// </summary>
   /// <param name="domainEntry">The <see cref="DomainEntryBase"/> to check.</param>
   /// <param name="input">The input to check.</param>
   /// <returns>True if input is valid; otherwise, false.</returns>
   /// <exception cref="ArgumentException"></exception>
   public static bool ValidateDomainEntry(this DomainEntryBase domainEntry, IDictionary<string, object> input)
   {
      // An entry with no catalog record throws instead of returning false.
      if (!DomainCatalog.Current().GetDomainValues().TryGetValue(domainEntry, out IReadOnlyCollection<DomainEntryVariable> value))
      {
         throw new ArgumentException(ResourceStrings.Lookup(-467532182) + domainEntry);
      }

      LogFileNameFormatter formulaContainer = new LogFileNameFormatter();
      foreach (DomainEntryVariable item in value)
      {
         if (input.TryGetValue(item.Name, out var value2))
         {
            // A null value in the dictionary makes this call throw.
            Type type = value2.GetType();
            // Exact type match: a derived type, or a boxed int for a long variable, fails.
            if (item.GetVariableType() == type)
            {
               continue;
            }

            string text = string.Format(ResourceStrings.Lookup(-467532163), item.GetVariableType().Name, type.Name, item.Name);
            formulaContainer.LogError(text, ResourceStrings.Lookup(-467531828), ResourceStrings.Lookup(-467531856), 35);
            return false;
         }

         formulaContainer.LogError(ResourceStrings.Lookup(-467531955) + item.Name, ResourceStrings.Lookup(-467531828), ResourceStrings.Lookup(-467531856), 41);
         return false;
      }

      // Also reached when the entry has no variables.
      return true;
   }
}

using System.Collections.Generic;
using System.Windows;

using PortfolioManager.Formula.Parameter;

/// <summary>
/// Hands the field values of one selected grid row to the formula side, keyed by the variable
/// names of the row's domain entry. The grid panels fill the dictionary with their exporters
/// (AccountSerializer, TradeRowWriter, TrustDistributionExporter...) and pass the entry that
/// matches the row type.
/// </summary>
/// <remarks>
/// No file of the program says which window a launch opens, so none is opened here: a launch
/// checks the values against the entry's variables with <see cref="DomainEntryValidator"/>, which
/// logs every missing or mistyped variable.
/// </remarks>
public static class ActionLauncher
{
    /// <summary>
    /// Launches the action of <paramref name="domainEntry"/> with the row values.
    /// </summary>
    /// <returns>True when every variable of the entry has a value of its type.</returns>
    public static bool Launch(UserSession session, DomainEntryBase domainEntry, IDictionary<string, object> values, Window owner)
    {
        return domainEntry.ValidateDomainEntry(values);
    }

    /// <summary>
    /// Same check as <see cref="Launch"/>, for values exported from a row that is to be cloned.
    /// </summary>
    public static bool LaunchClone(UserSession session, DomainEntryBase domainEntry, IDictionary<string, object> values, Window owner)
    {
        return Launch(session, domainEntry, values, owner);
    }

    /// <summary>
    /// Same check as <see cref="Launch"/>, for the formula entry of an instrument, position or
    /// trade.
    /// </summary>
    public static bool OpenFormulaEditor(UserSession session, DomainEntryBase domainEntry, IDictionary<string, object> values, Window owner)
    {
        return Launch(session, domainEntry, values, owner);
    }
}

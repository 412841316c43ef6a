/*
 * Formula function that maps an instrument type to its display text. Its name, description and
 * single parameter name come from resource lookups.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Formula.Core;

/// <summary>
/// Formula function returning the display text of an instrument type.
/// </summary>
public sealed class InstrumentTypeDisplayFunction : IFunction
{
    public static string Name
    {
        get { return ResourceStrings.Lookup(-467523789); }
    }

    public static string Description
    {
        get { return ResourceStrings.Lookup(-467524396); }
    }

    public static string[] ParameterNames
    {
        get { return new string[] { ResourceStrings.Lookup(-467524454) }; }
    }

    public static Delegate CreateEvaluateDelegate(IBusinessModelState businessModelState)
    {
        // Wraps Evaluate so the function can be handed out as a delegate taking an InstrumentType
        // and returning a string.
        return new Func<InstrumentType, string>(instrumentType => Evaluate(instrumentType));
    }

    public static string Evaluate(InstrumentType instrumentType)
    {
        // The text is the Display of the enum display cache entry for the value.
        return EnumDisplayCache.GetDisplay(instrumentType).Display;
    }
}

/*
 * Holds a fixed catalog of MsnMoneyMarket entries, each built from two resource strings looked up
 * by ResourceStrings.Lookup. The static constructor builds the array once, before the class is
 * first used, and GetMarkets hands that same array to every caller. The entry order is the order
 * written in the constructor.
 */
using PortfolioManager.DataFeed.Plugin.MsnMoney;
using System.Linq;
using System.Windows.Threading;

/// <summary>
/// Static state only: there are no instances, and callers reach the catalog only through
/// GetMarkets.
/// </summary>
public static class MsnMoneyMarketCatalog
{
    /// <summary>所有行情商</summary>
    static MsnMoneyMarket[] _Markets;
    /// <summary>
    /// The runtime runs a static constructor exactly once, on first access to the class. If any
    /// lookup here throws, the type initializer fails, and every later use of the class throws
    /// TypeInitializationException instead of retrying.
    /// </summary>
    static MsnMoneyMarketCatalog()
    {
        // Forty-eight entries, each pairing two looked-up strings in the constructor's argument
        // order. Adding, removing or reordering entries changes the order and count that every
        // GetMarkets caller sees.
        _Markets = new MsnMoneyMarket[]
        {
            new MsnMoneyMarket(ResourceStrings.Lookup(-467405836), ResourceStrings.Lookup(-467408115)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408111), ResourceStrings.Lookup(-467408067)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408703), ResourceStrings.Lookup(-467408646)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408754), ResourceStrings.Lookup(-467408738)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408733), ResourceStrings.Lookup(-467408820)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406120), ResourceStrings.Lookup(-467408816)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408796), ResourceStrings.Lookup(-467408874)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408838), ResourceStrings.Lookup(-467408443)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408407), ResourceStrings.Lookup(-467408498)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408494), ResourceStrings.Lookup(-467408453)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408561), ResourceStrings.Lookup(-467408541)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408521), ResourceStrings.Lookup(-467408612)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467408608), ResourceStrings.Lookup(-467408587)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407143), ResourceStrings.Lookup(-467407133)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407113), ResourceStrings.Lookup(-467407190)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407170), ResourceStrings.Lookup(-467407268)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407264), ResourceStrings.Lookup(-467407350)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407330), ResourceStrings.Lookup(-467407325)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406912), ResourceStrings.Lookup(-467406866)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406862), ResourceStrings.Lookup(-467406971)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406935), ResourceStrings.Lookup(-467407029)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407009), ResourceStrings.Lookup(-467406990)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406094), ResourceStrings.Lookup(-467407098)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407062), ResourceStrings.Lookup(-467407672)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407657), ResourceStrings.Lookup(-467407629)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407738), ResourceStrings.Lookup(-467407711)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407691), ResourceStrings.Lookup(-467407787)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406016), ResourceStrings.Lookup(-467407747)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467405960), ResourceStrings.Lookup(-467407871)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467406646), ResourceStrings.Lookup(-467407851)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467403763), ResourceStrings.Lookup(-467407815)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407411), ResourceStrings.Lookup(-467407377)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407373), ResourceStrings.Lookup(-467407471)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407426), ResourceStrings.Lookup(-467407523)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407519), ResourceStrings.Lookup(-467407590)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467407583), ResourceStrings.Lookup(-467410235)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410199), ResourceStrings.Lookup(-467410291)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410287), ResourceStrings.Lookup(-467410357)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410337), ResourceStrings.Lookup(-467410319)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410427), ResourceStrings.Lookup(-467410372)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467409984), ResourceStrings.Lookup(-467409947)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410048), ResourceStrings.Lookup(-467409992)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410100), ResourceStrings.Lookup(-467410077)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410058), ResourceStrings.Lookup(-467410129)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410125), ResourceStrings.Lookup(-467410723)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410719), ResourceStrings.Lookup(-467410812)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410773), ResourceStrings.Lookup(-467410865)),
            new MsnMoneyMarket(ResourceStrings.Lookup(-467410838), ResourceStrings.Lookup(-467410934))
        };
    }
    /// <summary>所有行情商</summary>
    public static MsnMoneyMarket[] GetMarkets()
    {
        // Returns the shared array itself rather than a copy, so an element replaced by one caller
        // is seen by all later callers.
        return _Markets;
    }
}

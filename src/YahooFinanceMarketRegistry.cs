/*
 * Holds a fixed table of Yahoo Finance market entries, built once when the class is first used and
 * handed out as it is. Each entry passes a first string, a second string and an integer to
 * YahooFinanceMarket. Every integer in the table is 0, 10, 15, 20 or 30. The first thirteen
 * entries are written as literals. The rest take their strings from ResourceStrings.Lookup, so
 * that text is only fixed at run time. Callers read the table through GetYahooMarkets, which
 * returns the same array every time.
 */
using System.Linq;
using PortfolioManager.DataFeed.Plugin.Yahoo;

/// <summary>
/// Has no instance state; the only data is the static table, and no member shown adds to it,
/// removes from it or reorders it after the static constructor fills it.
/// </summary>
public static class YahooFinanceMarketRegistry
{
    /// <summary>
    /// Assigned only by the static constructor. Every caller of GetYahooMarkets shares this one
    /// array, so the order of entries written there is the order every caller sees.
    /// </summary>
    private static YahooFinanceMarket[] _yahooMarkets;

    /// <summary>
    /// The runtime runs this once, before the first access to a static member, so GetYahooMarkets
    /// cannot return the field before it is filled. If any lookup throws here, the type fails to
    /// initialise, and every later use of the class throws TypeInitializationException.
    /// </summary>
    static YahooFinanceMarketRegistry()
    {
        // The table holds 86 entries in written order; nothing here sorts them or checks for
        // repeated first strings. In the literal entries the second string is either string.Empty,
        // as for AMX, NAS and ???, or a dot followed by letters. That text can differ from the
        // first string, as BER gives .BE and BSE gives .BO. Some looked-up entries also pass
        // string.Empty as the second string. Adding a market means adding one line with all three
        // arguments; the array's element type is inferred from the entries.
        _yahooMarkets = new []
        {
            new YahooFinanceMarket("AMX", string.Empty, 0),
            new YahooFinanceMarket("AS", ".AS", 15),
            new YahooFinanceMarket("AT", ".AT", 15),
            new YahooFinanceMarket("NAS", string.Empty, 20),
            new YahooFinanceMarket("AX", ".AX", 15),
            new YahooFinanceMarket("???", string.Empty, 0),
            new YahooFinanceMarket("BA", ".BA", 15),
            new YahooFinanceMarket("BC", ".BC", 15),
            new YahooFinanceMarket("BD", ".BD", 0),
            new YahooFinanceMarket("BER", ".BE", 15),
            new YahooFinanceMarket("BR", ".BR", 15),
            new YahooFinanceMarket("BSE", ".BO", 15),
            new YahooFinanceMarket("CA", ".CA", 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467412731), ResourceStrings.Lookup(-467412697), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467412675), ResourceStrings.Lookup(-467411245), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467407009), ResourceStrings.Lookup(-467411223), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411225), ResourceStrings.Lookup(-467411328), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411298), ResourceStrings.Lookup(-467411269), 10),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411274), ResourceStrings.Lookup(-467411372), 10),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411357), ResourceStrings.Lookup(-467411453), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411431), ResourceStrings.Lookup(-467411422), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411397), string.Empty, 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411005), ResourceStrings.Lookup(-467410973), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467410951), ResourceStrings.Lookup(-467411054), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411032), ResourceStrings.Lookup(-467411013), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411023), ResourceStrings.Lookup(-467411109), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411119), ResourceStrings.Lookup(-467411101), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467408838), ResourceStrings.Lookup(-467411079), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411082), string.Empty, 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411195), ResourceStrings.Lookup(-467411162), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411140), ResourceStrings.Lookup(-467411751), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411753), ResourceStrings.Lookup(-467411722), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411828), ResourceStrings.Lookup(-467411799), 10),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411801), ResourceStrings.Lookup(-467411899), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411885), ResourceStrings.Lookup(-467411842), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411852), ResourceStrings.Lookup(-467411967), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411937), ResourceStrings.Lookup(-467411933), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467406120), ResourceStrings.Lookup(-467411911), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411914), ResourceStrings.Lookup(-467411497), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411475), ResourceStrings.Lookup(-467411574), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411584), ResourceStrings.Lookup(-467411540), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411526), ResourceStrings.Lookup(-467411643), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411629), ResourceStrings.Lookup(-467411585), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411595), ResourceStrings.Lookup(-467411696), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467411666), ResourceStrings.Lookup(-467414325), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414335), ResourceStrings.Lookup(-467414291), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414277), ResourceStrings.Lookup(-467414399), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414369), ResourceStrings.Lookup(-467414364), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414350), ResourceStrings.Lookup(-467414460), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414446), ResourceStrings.Lookup(-467414405), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414415), ResourceStrings.Lookup(-467414498), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467408111), string.Empty, 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467405881), ResourceStrings.Lookup(-467414508), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414494), ResourceStrings.Lookup(-467414479), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414065), ResourceStrings.Lookup(-467414039), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414044), ResourceStrings.Lookup(-467414120), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414121), ResourceStrings.Lookup(-467414198), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467405836), string.Empty, 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414207), ResourceStrings.Lookup(-467414170), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414148), string.Empty, 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414271), string.Empty, 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467406912), ResourceStrings.Lookup(-467414224), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414834), string.Empty, 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414802), string.Empty, 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414794), ResourceStrings.Lookup(-467414883), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414869), ResourceStrings.Lookup(-467414855), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414857), ResourceStrings.Lookup(-467414955), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414941), ResourceStrings.Lookup(-467415026), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467415036), string.Empty, 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467410125), ResourceStrings.Lookup(-467415000), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467415002), ResourceStrings.Lookup(-467414565), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467406016), ResourceStrings.Lookup(-467414570), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467405960), ResourceStrings.Lookup(-467414548), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414534), ResourceStrings.Lookup(-467414651), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414637), ResourceStrings.Lookup(-467414710), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414720), ResourceStrings.Lookup(-467414685), 0),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414663), ResourceStrings.Lookup(-467414760), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414762), ResourceStrings.Lookup(-467414725), 30),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467414735), ResourceStrings.Lookup(-467413281), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467406064), ResourceStrings.Lookup(-467413270), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467413280), ResourceStrings.Lookup(-467413374), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467406646), ResourceStrings.Lookup(-467413352), 20),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467408733), ResourceStrings.Lookup(-467413359), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467413329), ResourceStrings.Lookup(-467413430), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467413437), ResourceStrings.Lookup(-467413393), 15),
            new YahooFinanceMarket(ResourceStrings.Lookup(-467413403), ResourceStrings.Lookup(-467413504), 15),
        } ;
    }

    /// <summary>
    /// Returns the array itself, not a copy, so a caller that replaces an element changes what
    /// every later caller sees; a caller that needs its own altered list has to copy the array
    /// first.
    /// </summary>
    public static YahooFinanceMarket[] GetYahooMarkets() => _yahooMarkets;
}

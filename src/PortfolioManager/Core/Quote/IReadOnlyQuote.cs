/*
 * Read-only quote bar: a timestamp, open/high/low/close and volume doubles, Aux1 and Aux2, and a
 * settable QuoteStatus. It can be cloned as is or under a new DateTime.
 */
using System;

namespace PortfolioManager.Core.Quote
{
    public interface IReadOnlyQuote
    {
        QuoteStatus QuoteStatus { get; set; }

        //
        // Standard
        //

        DateTime DateTime { get; }

        double Close { get; }
        double Open { get; }
        double High { get; }
        double Low { get; }
        double Volume { get; }
        double Aux1 { get; }
        double Aux2 { get; }

        IReadOnlyQuote Clone();

        IReadOnlyQuote CloneTo(
            DateTime dateTime
        );
    }
}

/*
 * Pairs a ticker, fixed at construction, with a quote that can be replaced later through the
 * SetProperty method inherited from SimpleBindableObject.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core.Quote;
using PortfolioManager.Util.Binding;

public sealed class TickerQuote<T0> : SimpleBindableObject where T0 : TickerBase {
    private readonly T0 ticker;
    private IReadOnlyQuote quote;

    public TickerQuote(T0 t, IReadOnlyQuote q) {
        quote = q;
        ticker = t;
    }

    public T0 Ticker {
        get { return ticker; }
    }

    public IReadOnlyQuote Quote {
        get { return quote; }

        // Passes the quote being replaced, wrapped in a QuoteHolder, to SetProperty along with the
        // new value.
        set { SetProperty(ref quote, value, () => Get(() => Quote), new QuoteHolder<IReadOnlyQuote>(Quote)); }
    }
}

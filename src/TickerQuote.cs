using PortfolioManager.BusinessModel;
using PortfolioManager.Core.Quote;
using PortfolioManager.Util.Binding;

/// <summary>
/// Pairs one ticker with its latest quote so the screen can bind both.
/// </summary>
public sealed class TickerQuote<T0> : SimpleBindableObject where T0 : TickerBase {
    private readonly T0 wmy;
    private IReadOnlyQuote wmz;

    public TickerQuote(T0 t, IReadOnlyQuote q) {
        wmz = q;
        wmy = t;
    }

    public T0 Ticker {
        get { return wmy; }
    }

    public IReadOnlyQuote Quote {
        get { return wmz; }

        // Only Quote raises a change notification; Ticker is fixed when the object is built.
        set { SetProperty(ref wmz, value, () => Get(() => Quote), new QuoteHolder<IReadOnlyQuote>(Quote)); }
    }
}

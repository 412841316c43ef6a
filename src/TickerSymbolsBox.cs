/// <summary>
/// Holds one TickerSymbols value, and its Equals and GetHashCode depend only on that value, so
/// boxes with equal payloads are interchangeable as keys.
/// </summary>
internal sealed class TickerSymbolsBox<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 tickerSymbols;

    [System.Diagnostics.DebuggerHidden]
    public TickerSymbolsBox(T0 TickerSymbols)
    {
        this.tickerSymbols = TickerSymbols;
    }

    public T0 TickerSymbols
    {
        [System.Diagnostics.DebuggerHidden]
        get
        {
            return this.tickerSymbols;
        }
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        var that = obj as TickerSymbolsBox<T0>;
        // Equality defers to EqualityComparer<T0>.Default. For a reference type without its own
        // Equals, such as an array, that means reference identity, not matching contents.
        return that != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.tickerSymbols, that.tickerSymbols);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        int hash = 1956233635;
        // Adding the seed shifts every hash by the same amount, so equal payloads still hash
        // alike.
        hash = hash + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.tickerSymbols);
        return hash;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        return $"OrderOptionsChangedEvent {{ TickerSymbols = {this.tickerSymbols} }}";
    }
}

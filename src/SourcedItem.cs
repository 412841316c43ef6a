/// <summary>
/// Read-only pairing of a DeferredDispatch item with a proxy list of such items, each exposed
/// through its own accessor method.
/// </summary>
public sealed class SourcedItem {
    readonly DeferredDispatch item;
    readonly ProxyList<DeferredDispatch> source;

    public SourcedItem(ProxyList<DeferredDispatch> source, DeferredDispatch item) {
        this.source = source;
        this.item = item;
    }

    public DeferredDispatch Item() => this.item;

    public ProxyList<DeferredDispatch> Source() => this.source;
}

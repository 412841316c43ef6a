using System;
using System.Collections.Generic;

/// <summary>
/// The data feed engine's recent status messages, newest last. Only the latest MaxItems are kept.
/// Each CreateProxy hands out a new observable list that starts with the messages so far and then
/// receives every later message, for a window to show.
/// </summary>
public sealed class RecentItemsHistory
{
    public const int MaxItems = 500;

    private readonly object syncRoot = new object();
    private readonly List<StatusMessage> items = new List<StatusMessage>();
    private readonly List<WeakReference<ProxyList<StatusMessage>>> proxies = new List<WeakReference<ProxyList<StatusMessage>>>();

    /// <summary>
    /// A failure report, kept as an error.
    /// </summary>
    public void InsertFromText(string message) => Insert(StatusMessage.CreateError(message));

    /// <summary>
    /// A notice that something will not run, kept as a warning.
    /// </summary>
    public void InsertFromTemplateText(string message) => Insert(StatusMessage.CreateWarning(message));

    /// <summary>
    /// A progress note, kept as information.
    /// </summary>
    public void InsertFromLegacyText(string message) => Insert(StatusMessage.CreateInfo(message));

    public void Add(StatusMessage message) => Insert(message);

    /// <summary>
    /// Drops every message kept so far, also from the lists handed out by CreateProxy.
    /// </summary>
    public void Clear()
    {
        lock (syncRoot)
        {
            items.Clear();
            proxies.RemoveAll(reference => !reference.TryGetTarget(out _));
            foreach (WeakReference<ProxyList<StatusMessage>> reference in proxies)
            {
                if (reference.TryGetTarget(out ProxyList<StatusMessage> proxy))
                    proxy.Clear();
            }
        }
    }

    public IReadOnlyList<StatusMessage> GetItems()
    {
        lock (syncRoot)
            return items.ToArray();
    }

    public ProxyList<StatusMessage> CreateProxy()
    {
        lock (syncRoot)
        {
            var proxy = new ProxyList<StatusMessage>(items);
            proxies.Add(new WeakReference<ProxyList<StatusMessage>>(proxy));
            return proxy;
        }
    }

    private void Insert(StatusMessage message)
    {
        lock (syncRoot)
        {
            items.Add(message);
            bool trimmed = items.Count > MaxItems;
            if (trimmed)
                items.RemoveAt(0);
            // Proxies no longer referenced anywhere are dropped here.
            proxies.RemoveAll(reference => !reference.TryGetTarget(out _));
            foreach (WeakReference<ProxyList<StatusMessage>> reference in proxies)
            {
                if (!reference.TryGetTarget(out ProxyList<StatusMessage> proxy))
                    continue;
                proxy.Add(message);
                if (trimmed && proxy.Count > MaxItems)
                    proxy.RemoveAt(0);
            }
        }
    }
}

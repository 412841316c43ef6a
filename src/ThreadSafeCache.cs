/*
 * Returns one quote series cache per view settings key, creating it on first request. The
 * dictionary itself is created lazily, and both steps run under one lock, so concurrent callers
 * with equal settings get the same cache.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Hands out one quote series cache per view settings instance.
/// </summary>
internal sealed class ThreadSafeCache
{
    private Dictionary<ViewSettings, QuoteSeriesCache> m_caches;
    private object m_lock = new object();

    internal QuoteSeriesCache GetOrAdd(ViewSettings settings)
    {
        if (settings == null)
        {
            // A null key is rejected before the lock is taken.
            throw new ArgumentNullException();
        }

        lock (m_lock)
        {
            if (m_caches == null)
            {
                m_caches = new Dictionary<ViewSettings, QuoteSeriesCache>();
            }

            QuoteSeriesCache cache;
            if (!m_caches.TryGetValue(settings, out cache))
            {
                cache = new QuoteSeriesCache(settings);
                m_caches[settings] = cache;
            }
            return cache;
        }
    }
}

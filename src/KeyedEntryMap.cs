/*
 * Wraps a single dictionary of data-feed queues keyed by group key, and GetEntriesByKey returns
 * that live dictionary for callers to change directly.
 */
using System.Collections.Generic;

public sealed class KeyedEntryMap {
   private readonly Dictionary<DataFeedGroupKey, DataFeedQueue> m_EntriesByKey;

   public KeyedEntryMap() {
      m_EntriesByKey = new Dictionary<DataFeedGroupKey, DataFeedQueue>();
   }

   public Dictionary<DataFeedGroupKey, DataFeedQueue> GetEntriesByKey() {
      return m_EntriesByKey;
   }
}

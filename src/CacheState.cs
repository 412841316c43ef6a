/*
 * Holds cache state for callers to share: a revision number, item-set collections keyed by string,
 * and a set of pending message subscribers. The getters return the live collections, so changes
 * made through them update this object.
 */
using System.Collections.Generic;

public sealed class CacheState {
   private int m_Revision;
   private readonly AutoCreateDictionary<string, ItemSetCollection> m_Entries;
   private readonly HashSet<IMessageSubscriber> m_PendingItems;

   public CacheState() {
      m_Entries = new AutoCreateDictionary<string, ItemSetCollection>();
      m_PendingItems = new HashSet<IMessageSubscriber>();
   }

   public int GetRevision() {
      return m_Revision;
   }

   public void SetRevision( int revision ) {
      m_Revision = revision;
   }

   public AutoCreateDictionary<string, ItemSetCollection> GetEntries() {
      return m_Entries;
   }

   public HashSet<IMessageSubscriber> GetPendingItems() {
      return m_PendingItems;
   }
}

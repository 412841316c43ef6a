using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Base for the data sources that hold the objects of one kind (markets, tickers, formulas, ...)
/// for a data session. A source reloads itself when one of its reload messages is published, and
/// tells its listeners after every refresh.
/// </summary>
public abstract class DataSourceBase
{
    private readonly IDataSession dataSession;
    private readonly UniqueIntKey subscriptionKey;
    // MessageManager holds its listeners weakly, so the source keeps them alive for its lifetime.
    private readonly List<System.Windows.IWeakEventListener> listeners;

    /// <summary>
    /// The flag the sources pass with their session (read-only, cached, ...) is not read back by
    /// any of them.
    /// </summary>
    protected DataSourceBase(IDataSession dataSession, bool inTransaction)
    {
        this.dataSession = dataSession;
        this.subscriptionKey = UniqueIntKey.Next();
        this.listeners = new List<System.Windows.IWeakEventListener>();
    }

    /// <summary>
    /// Raised after the source has refreshed its objects.
    /// </summary>
    public event EventHandler Refreshed;

    public IDataSession GetDataSession()
    {
        return dataSession;
    }

    /// <summary>
    /// Refreshes the whole source whenever the message is published.
    /// </summary>
    protected void SubscribeReload(Views.MessageType message)
    {
        Subscribe(message, e => Refresh());
    }

    /// <summary>
    /// Refreshes the collection whenever one of the messages is published.
    /// </summary>
    protected void WatchCollection<T>(IObjectCollection<T> collection, params Views.MessageType[] messages) where T : ModelObjectBase
    {
        WatchCollection(collection, null, messages);
    }

    /// <summary>
    /// Refreshes the collection whenever one of the messages is published; configure may limit
    /// the reload to the objects whose key parts the message carries.
    /// </summary>
    protected void WatchCollection<T>(IObjectCollection<T> collection, Action<ChangeArgs<T>> configure, params Views.MessageType[] messages) where T : ModelObjectBase
    {
        var args = new ChangeArgs<T>();
        configure?.Invoke(args);
        foreach (var message in messages)
        {
            Subscribe(message, e => args.Apply(collection, e.Data));
        }
    }

    private void Subscribe(Views.MessageType message, Action<MessageEventArgs> onMessage)
    {
        var listener = new WeakEventListener<MessageEventArgs>((sender, e) => onMessage(e));
        listeners.Add(listener);
        MessageManager.GetInstance().Subscribe(message, subscriptionKey, listener, true);
    }

    protected void RaiseRefreshed(object sender, EventArgs e)
    {
        Refreshed?.Invoke(sender, e);
    }

    /// <summary>
    /// Reloads the source's objects; the base only tells the listeners.
    /// </summary>
    public virtual void Refresh()
    {
        RaiseRefreshed(this, EventArgs.Empty);
    }

    /// <summary>
    /// The same object as it is in this source's unit of work.
    /// </summary>
    protected T GetLocalObject<T>(T obj) where T : ModelObjectBase
    {
        return GetObjectInSession(dataSession.CreateUnitOfWork(), obj);
    }

    /// <summary>
    /// The object as it is in the given session: the object itself when it belongs to it,
    /// otherwise the object with the same key loaded there; null stays null.
    /// </summary>
    public static T GetObjectInSession<T>(Session session, T obj) where T : ModelObjectBase
    {
        if (obj == null || ReferenceEquals(obj.Session, session))
        {
            return obj;
        }
        return session.GetObjectByKey<T>(obj.Oid);
    }

    /// <summary>
    /// The configured object in the session, or the first object of its kind when none is
    /// configured.
    /// </summary>
    protected static T FindConfiguredOrFirstObject<T>(Session session, T configured) where T : ModelObjectBase
    {
        if (configured != null)
        {
            return GetObjectInSession(session, configured);
        }
        return new XPQuery<T>(session).OrderBy(o => o.Oid).FirstOrDefault();
    }

    /// <summary>
    /// How a reload message reaches a watched collection: always, or only when one of its objects
    /// has the key parts the message carries.
    /// </summary>
    public sealed class ChangeArgs<T> where T : ModelObjectBase
    {
        private bool fullReload = true;
        private Func<T, string[]> idSelector;
        private readonly List<Func<T, bool>> reloadRules = new List<Func<T, bool>>();

        public void SetFullReload(bool value)
        {
            fullReload = value;
        }

        public void SetIdSelector(Func<T, string[]> selector)
        {
            idSelector = selector;
        }

        /// <summary>
        /// Adds a rule for the objects whose change calls for a reload; once rules are given, a
        /// message reloads a non-empty collection only when one of its objects meets one of them.
        /// </summary>
        public void AddReloadRule(Func<T, bool> rule)
        {
            reloadRules.Add(rule);
        }

        internal void Apply(IObjectCollection<T> collection, string[] data)
        {
            // A keyed message reloads the collection only when one of its objects carries the key;
            // a message without key parts, or an empty collection, is always reloaded.
            var items = collection.DatabaseModelObjectCollection;
            if (reloadRules.Count > 0 && items.Count > 0 && !items.Any(item => reloadRules.Any(rule => rule(item))))
            {
                return;
            }
            if (fullReload || idSelector == null || data == null || data.Length == 0 || items.Count == 0
                || items.Any(item => idSelector(item).SequenceEqual(data)))
            {
                collection.Refresh();
            }
        }
    }
}

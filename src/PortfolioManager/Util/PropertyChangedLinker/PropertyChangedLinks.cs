/*
 * Keeps callbacks subscribed to property paths written as lambda expressions, such as x => x.A.B,
 * and runs them again when any object along the path raises PropertyChanged or any collection on
 * it raises CollectionChanged. A path is parsed into PathSegment nodes and turned into a tree of
 * PropertyLink and EnumerableCache links; each loaded link holds its current value in a
 * WeakTargetHolder. Per-object CacheState records and per-collection CounterWithItems records,
 * kept in two dictionaries, map each live value back to the links and handlers that depend on it.
 * When a source changes, the affected links are unloaded, loaded again from the new value and
 * their handlers notified. Each notified handler gets a callback that records property names; the
 * names are collected per nesting level and passed to the constructor's callback when event
 * handling finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
namespace PortfolioManager.Util.PropertyChangedLinker
{
    public sealed class PropertyChangedLinks
    {
        /// <summary>
        /// Shared listener registered through WeakEventManagerBase on every observed
        /// INotifyCollectionChanged source; its handler works out which collection raised the event
        /// from the sender.
        /// </summary>
        private readonly WeakEventListener<NotifyCollectionChangedEventArgs> _weakSourceCollectionChanged;
        /// <summary>
        /// Shared listener registered through WeakEventManagerBase on every observed
        /// INotifyPropertyChanged object, added only by AttachSource.
        /// </summary>
        private readonly WeakEventListener<PropertyChangedEventArgs> _weakSourcePropertyChanged;
        /// <summary>
        /// Compiled property getters keyed by declaring type and property name, so each getter is
        /// built once and shared by every link and clone that reads that property.
        /// </summary>
        private readonly Dictionary<Tuple<Type, string>, Func<object, object>> _propertySelectorCache;
        /// <summary>
        /// One CacheState per object: its revision counts attachments, its pending items hold
        /// whole-object handlers, and its entries hold, per property name, handlers and the links
        /// that read that property.
        /// </summary>
        private readonly AutoCreateDictionary<IRepository<object>, CacheState> _propertyLinkHandlers;
        /// <summary>
        /// One CounterWithItems per collection: its counter counts attachments and its items are
        /// the EnumerableCache links whose current value is that collection.
        /// </summary>
        private readonly AutoCreateDictionary<IRepository<IEnumerable>, CounterWithItems> _enumerableLinkHandlers;
        /// <summary>
        /// Receives each property name recorded by handlers, once the event that recorded it has
        /// been fully processed.
        /// </summary>
        private readonly Action<string> _propertyChangingHandlerCleared;
        /// <summary>
        /// Delegate to PropertyChangedLinks_PropertyChanging, built once in the constructor and
        /// handed to every handler's Subscribe.
        /// </summary>
        private readonly Action<string> _propertyChangingHandler;
        /// <summary>
        /// Ten sets of recorded names, one per nesting level; index _executionLevel receives names
        /// recorded during the event being handled.
        /// </summary>
        private readonly HashSet<string>[] _propertyNodeHandler;
        /// <summary>
        /// Current nesting depth: 0 outside any flush, raised by one for the duration of each
        /// NotifyPropertyChangingHandlerCleared call.
        /// </summary>
        private int _executionLevel;

        public PropertyChangedLinks(Action<string> propertyChangingHandlerCleared)
        {
            // Runs when an observed collection changes: the element bookkeeping of every
            // EnumerableCache bound to that collection is updated for the action, and every
            // handler under those links is notified.
            _weakSourceCollectionChanged = new WeakEventListener<NotifyCollectionChangedEventArgs>(new EventHandler<NotifyCollectionChangedEventArgs>((@object, eventArgs) =>
            {
                CounterWithItems enumerableLinkHandler;
                var enumerable = (IEnumerable)@object;
                // Wraps the sender so it can be looked up among the keys of
                // _enumerableLinkHandlers; a collection with no entry is skipped, but the flush
                // below still runs.
                IRepository<IEnumerable> enumerableSource = new InMemoryRepository<IEnumerable>(enumerable);
                if (_enumerableLinkHandlers.TryGetValue(enumerableSource, out enumerableLinkHandler))
                {
                    // Move, and any action without a case here, leaves the element bookkeeping
                    // unchanged; only the notification below runs.
                    switch (eventArgs.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            HandleAddCollectionChanged(enumerableLinkHandler, eventArgs.NewItems);
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            HandleRemoveCollectionChanged(enumerableLinkHandler, eventArgs.OldItems);
                            break;
                        case NotifyCollectionChangedAction.Replace:
                            // Replace is handled as a removal of OldItems followed by an addition
                            // of NewItems.
                            HandleRemoveCollectionChanged(enumerableLinkHandler, eventArgs.OldItems);
                            HandleAddCollectionChanged(enumerableLinkHandler, eventArgs.NewItems);
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            // Reset carries no item lists, so every tracked element is unloaded
                            // and the collection is enumerated again to rebuild them.
                            HandleResetCollectionChanged(enumerableLinkHandler);
                            HandleAddCollectionChanged(enumerableLinkHandler, enumerable);
                            break;
                    }

                    // Every link over this collection is notified together with all links below
                    // it, since the elements they read from may have changed.
                    foreach (EnumerableCache enumerableLink in enumerableLinkHandler.GetItems())
                        NotifyHandlers(enumerableLink);
                }

                NotifyPropertyChangingHandlerCleared();
            }));

            // Runs when an observed object raises PropertyChanged. The handler notifies that
            // object's handlers and reloads each link that reads the named property from it.
            _weakSourcePropertyChanged = new WeakEventListener<PropertyChangedEventArgs>(new EventHandler<PropertyChangedEventArgs>((sender, args) =>
            {
                IRepository<object> sourceReference = new InMemoryRepository<object>(sender);
                var source = new DataSourceHolder(sourceReference);
                CacheState propertyLinkHandler;
                // An object that raises the event must have a CacheState. Otherwise an exception
                // is thrown.
                if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                    throw new Exception(ResourceStrings.Lookup(-467660262));

                // Whole-object handlers run on every change, whatever property is named.
                foreach (IMessageSubscriber targetEventHandler in propertyLinkHandler.GetPendingItems())
                    targetEventHandler.Subscribe(_propertyChangingHandler);

                ItemSetCollection eventLink;
                // A null, empty or whitespace property name is treated as "all properties
                // changed", so every entry of the CacheState is processed.
                if (string.IsNullOrWhiteSpace(args.PropertyName))
                {
                    foreach (KeyValuePair<string, ItemSetCollection> propertyEntry in propertyLinkHandler.GetEntries())
                    {
                        foreach (IMessageSubscriber targetEventHandler in propertyEntry.Value.GetMbItems())
                            targetEventHandler.Subscribe(_propertyChangingHandler);

                        // Each property link that reads from this object is reloaded: mappings on
                        // its old value are undone, the property is read again from the sender,
                        // and all handlers in the link's subtree are notified.
                        foreach (PropertyLink propertyLink in propertyEntry.Value.GetEcItems())
                        {
                            UnloadPropertyLink(propertyLink);
                            LoadPropertyLink<object>(source.GetSource(), propertyLink);
                            NotifyHandlers(propertyLink);
                        }

                        // Enumerable links are reloaded the same way, which also moves the
                        // CollectionChanged subscription to the new collection.
                        foreach (EnumerableCache enumerableLink in propertyEntry.Value.GetAkvItems())
                        {
                            UnloadEnumerableLink(enumerableLink);
                            LoadEnumerableLink(sourceReference, enumerableLink);
                            NotifyHandlers(enumerableLink);
                        }
                    }
                }
                else if (propertyLinkHandler.GetEntries().TryGetValue(args.PropertyName, out eventLink))
                {
                    // Same steps as above, limited to the entry for the named property; when no
                    // entry exists, only the whole-object handlers have run.
                    foreach (IMessageSubscriber targetEventHandler in eventLink.GetMbItems())
                        targetEventHandler.Subscribe(_propertyChangingHandler);

                    foreach (PropertyLink propertyLink in eventLink.GetEcItems())
                    {
                        UnloadPropertyLink(propertyLink);
                        LoadPropertyLink<object>(source.GetSource(), propertyLink);
                        NotifyHandlers(propertyLink);
                    }

                    foreach (EnumerableCache enumerableLink in eventLink.GetAkvItems())
                    {
                        UnloadEnumerableLink(enumerableLink);
                        LoadEnumerableLink(sourceReference, enumerableLink);
                        NotifyHandlers(enumerableLink);
                    }
                }

                // Names recorded by the handlers above are passed on once the reloads are
                // complete.
                NotifyPropertyChangingHandlerCleared();
            }));

            _propertySelectorCache = new Dictionary<Tuple<Type, string>, Func<object, object>>();
            _propertyLinkHandlers = new AutoCreateDictionary<IRepository<object>, CacheState>();
            _enumerableLinkHandlers = new AutoCreateDictionary<IRepository<IEnumerable>, CounterWithItems>();
            _executionLevel = 0;

            // Fixed depth of ten levels; PropertyChangedLinks_PropertyChanging throws before it
            // would write past the array.
            _propertyNodeHandler = new HashSet<string>[10];
            for (int i = 0; i < 10; i++)
                _propertyNodeHandler[i] = new HashSet<string>();
            _propertyChangingHandler = PropertyChangedLinks_PropertyChanging;
            
            _propertyChangingHandlerCleared = propertyChangingHandlerCleared;
        }

        /// <summary>
        /// Number of collections that currently have a CounterWithItems entry.
        /// </summary>
        public int EnumerablePropertyNodeCount { get { return _enumerableLinkHandlers.Count; } }

        /// <summary>
        /// Number of objects that currently have a CacheState entry, including objects that only
        /// carry mapped handlers.
        /// </summary>
        public int PropertyNodeCount { get { return _propertyLinkHandlers.Count; } }

        /// <summary>
        /// Callback handed to handlers. It records a property name at the current nesting level,
        /// and the set drops duplicates, so a name recorded twice in one event is passed on once.
        /// </summary>
        private void PropertyChangedLinks_PropertyChanging(string property)
        {
            // Levels 0 to 9 exist; recording at level 10 or deeper throws instead of indexing past
            // the array.
            if (_executionLevel >= 10)
                throw new Exception(ResourceStrings.Lookup(-467660141));
            PropertyChangedLinks type = this;
            type._propertyNodeHandler[type._executionLevel].Add(property);
        }

        /// <summary>
        /// Passes on the names recorded during the event just handled. The level is raised before
        /// the callbacks run, so events caused by those callbacks record into the next set and
        /// leave this one alone; it is lowered again afterwards. For example, an outer event
        /// records "Total" at level 0; the flush raises the level to 1, and a change caused by the
        /// "Total" callback records at level 1 and is flushed by
        /// NotifyPropertyChangingHandlerKeySubset(1).
        /// </summary>
        private void NotifyPropertyChangingHandlerCleared()
        {
            int executionLevel = _executionLevel++;
            // Level 0 is the outermost event, and all of its names are passed on; deeper levels
            // pass on only names that are not still pending below.
            if (executionLevel > 0)
                NotifyPropertyChangingHandlerKeySubset(executionLevel);
            else
                NotifyPropertyChangingHandlerSubset();
            _executionLevel--;
        }

        /// <summary>
        /// Passes on the names at a nested level that are not still waiting in any lower set,
        /// because the enclosing loops flush those sets themselves. Names found below are skipped
        /// and stay in this level's set. For example, if set 0 still holds "B" and set 1 holds "B"
        /// and "C", only "C" is passed on here.
        /// </summary>
        private void NotifyPropertyChangingHandlerKeySubset(int executionLevel)
        {
            // A copy is iterated because keys are removed inside the loop.
            foreach (var key in _propertyNodeHandler[executionLevel].ToList())
            {
                var keyExists = false;

                for (var i = 0; i < executionLevel; i++)
                    if (_propertyNodeHandler[i].Contains(key))
                    {
                        keyExists = true;
                        break;
                    }

                if (keyExists)
                    continue;
                _propertyNodeHandler[executionLevel].Remove(key);
                _propertyChangingHandlerCleared(key);
            }
        }

        /// <summary>
        /// Passes on every name recorded at the outermost level. Each key is removed before its
        /// callback, so a nested event that records the same name finds it no longer pending and
        /// passes it on itself.
        /// </summary>
        private void NotifyPropertyChangingHandlerSubset()
        {
            foreach (var key in _propertyNodeHandler[0].ToList())
            {
                _propertyNodeHandler[0].Remove(key);
                _propertyChangingHandlerCleared(key);
            }
        }

        /// <summary>
        /// Finds an object's CacheState without creating one. The holder's cached binding is
        /// checked first, then _propertyLinkHandlers, and a match is cached on the holder so later
        /// lookups through it skip the dictionary.
        /// </summary>
        private bool TryGetPropertyLinkHandler(DataSourceHolder source, out CacheState propertyLinkHandler)
        {
            if (source.GetBinding() != null)
            {
                propertyLinkHandler = source.GetBinding();
                return true;
            }
            if (_propertyLinkHandlers.TryGetValue(source.GetSource(), out propertyLinkHandler))
            {
                source.SetBinding(propertyLinkHandler);
                return true;
            }
            propertyLinkHandler = null;
            return false;
        }

        /// <summary>
        /// Same lookup for a collection's CounterWithItems, cached on the FilterableSource as its
        /// criteria.
        /// </summary>
        private bool TryGetEnumerableLinkHandler(FilterableSource source, out CounterWithItems enumerableLinkHandler)
        {
            if (source.GetCriteria() != null)
            {
                enumerableLinkHandler = source.GetCriteria();
                return true;
            }
            if (_enumerableLinkHandlers.TryGetValue(source.GetSource(), out enumerableLinkHandler))
            {
                source.SetCriteria(enumerableLinkHandler);
                return true;
            }
            enumerableLinkHandler = null;
            return false;
        }

        /// <summary>
        /// Like TryGetEnumerableLinkHandler, but creates an empty CounterWithItems when the
        /// collection has none.
        /// </summary>
        private CounterWithItems GetEnumerableLinkHandler(FilterableSource source)
        {
            if (source.GetCriteria() != null)
            {
                return source.GetCriteria();
            }
            var enumerableLinkHandler = _enumerableLinkHandlers.GetOrCreate(source.GetSource());
            source.SetCriteria(enumerableLinkHandler);
            return enumerableLinkHandler;
        }

        /// <summary>
        /// Like TryGetPropertyLinkHandler, but creates an empty CacheState when the object has
        /// none; this does not attach a listener, which only AttachSource does.
        /// </summary>
        private CacheState GetPropertyLinkHandler(DataSourceHolder source)
        {
            if (source.GetBinding() != null)
            {
                return source.GetBinding();
            }
            CacheState propertyLinkHandler = _propertyLinkHandlers.GetOrCreate(source.GetSource());
            source.SetBinding(propertyLinkHandler);
            return propertyLinkHandler;
        }

        /// <summary>
        /// Pending items of a CacheState run on any PropertyChanged of that object.
        /// </summary>
        private void AddMappedHandler(DataSourceHolder source, IMessageSubscriber handler)
        {
            GetPropertyLinkHandler(source).GetPendingItems().Add(handler);
        }

        /// <summary>
        /// Per-property handlers run only when that property name, or a blank name, is raised.
        /// </summary>
        private void AddMappedPropertyHandler(DataSourceHolder source, string propertyName, IMessageSubscriber handler)
        {
            GetPropertyLinkHandler(source).GetEntries().GetOrCreate(propertyName).GetMbItems().Add(handler);
        }

        /// <summary>
        /// Registers a link under the name of the property it reads, so a change of that property
        /// on this object reloads the link.
        /// </summary>
        private void AddMappedPropertyLink(DataSourceHolder source, PropertyLink link)
        {
            GetPropertyLinkHandler(source).GetEntries().GetOrCreate(link.GetPropertyName()).GetEcItems().Add(link);
        }

        private void AddMappedEnumerableLink(DataSourceHolder source, EnumerableCache link)
        {
            GetPropertyLinkHandler(source).GetEntries().GetOrCreate(link.GetPropertyName()).GetAkvItems().Add(link);
        }

        /// <summary>
        /// Registers a link with the collection it currently holds, so a CollectionChanged on that
        /// collection updates the link's elements.
        /// </summary>
        private void AddMappedEnumerableLink(FilterableSource source, EnumerableCache link)
        {
            GetEnumerableLinkHandler(source).GetItems().Add(link);
        }

        /// <summary>
        /// Records the handler on the link, so it survives reloads and is copied into clones. If
        /// the link currently has a value, the handler is also mapped onto that value at once.
        /// </summary>
        private void AddHandler(PropertyLink link, IMessageSubscriber handler)
        {
            link.GetSequence().Add(handler);
            if (link.GetLoader() != null)
            {
                var source = new DataSourceHolder(link.GetLoader());
                AddMappedHandler(source, handler);
            }
        }

        /// <summary>
        /// For an enumerable link, the handler is mapped onto every element currently tracked,
        /// because the elements are the values below the link.
        /// </summary>
        private void AddHandler(EnumerableCache link, IMessageSubscriber handler)
        {
            link.GetSequence().Add(handler);
            foreach (IRepository<object> itemReference in link.GetEntries().Keys)
            {
                var item = new DataSourceHolder(itemReference);
                AddMappedHandler(item, handler);
            }
        }

        /// <summary>
        /// Per-property form of AddHandler: the handler waits on the named property of the link's
        /// value.
        /// </summary>
        private void AddPropertyHandler(PropertyLink link, string propertyName, IMessageSubscriber handler)
        {
            link.GetIndex().Add(propertyName, handler);
            if (link.GetLoader() != null)
            {
                var source = new DataSourceHolder(link.GetLoader());
                AddMappedPropertyHandler(source, propertyName, handler);
            }
        }

        /// <summary>
        /// Per-property form for an enumerable link, mapped onto each tracked element.
        /// </summary>
        private void AddPropertyHandler(EnumerableCache link, string propertyName, IMessageSubscriber handler)
        {
            link.GetIndex().Add(propertyName, handler);
            foreach (IRepository<object> itemReference in link.GetEntries().Keys)
            {
                var item = new DataSourceHolder(itemReference);
                AddMappedPropertyHandler(item, propertyName, handler);
            }
        }

        /// <summary>
        /// Each Remove method undoes one Add method above. It returns false, without creating
        /// anything, when the source has no record or the property has no entry.
        /// </summary>
        private bool RemoveMappedEnumerableLink(FilterableSource source, EnumerableCache link)
        {
            CounterWithItems enumerableLinkHandler;
            if (!TryGetEnumerableLinkHandler(source, out enumerableLinkHandler))
                return false;
            return enumerableLinkHandler.GetItems().Remove(link);
        }

        private bool RemoveMappedEnumerableLink(DataSourceHolder source, EnumerableCache link)
        {
            CacheState propertyLinkHandler;
            if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                return false;
            ItemSetCollection eventLink;
            if (!propertyLinkHandler.GetEntries().TryGetValue(link.GetPropertyName(), out eventLink))
                return false;
            return eventLink.GetAkvItems().Remove(link);
        }

        private bool RemoveMappedPropertyLink(DataSourceHolder source, PropertyLink link)
        {
            CacheState propertyLinkHandler;
            if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                return false;
            ItemSetCollection eventLink;
            if (!propertyLinkHandler.GetEntries().TryGetValue(link.GetPropertyName(), out eventLink))
                return false;
            return eventLink.GetEcItems().Remove(link);
        }

        private bool RemoveMappedPropertyHandler(DataSourceHolder source, string propertyName, IMessageSubscriber handler)
        {
            CacheState propertyLinkHandler;
            if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                return false;
            ItemSetCollection eventLink;
            if (!propertyLinkHandler.GetEntries().TryGetValue(propertyName, out eventLink))
                return false;
            return eventLink.GetMbItems().Remove(handler);
        }

        private bool RemoveMappedHandler(DataSourceHolder source, IMessageSubscriber handler)
        {
            CacheState propertyLinkHandler;
            if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                return false;
            return propertyLinkHandler.GetPendingItems().Remove(handler);
        }

        /// <summary>
        /// Builds a property getter once per declaring type and name and reuses it; for example,
        /// two paths through x.Account on the same type share one getter.
        /// </summary>
        private Func<object, object> GetPropertySelector(Type type, string propertyName)
        {
            Tuple<Type, string> key = new Tuple<Type, string>(type, propertyName);
            Func<object, object> propertySelector;
            if (!_propertySelectorCache.TryGetValue(key, out propertySelector))
            {
                propertySelector = ReflectionExtensions.CreatePropertyGetter<object>(type, propertyName);
                _propertySelectorCache.Add(key, propertySelector);
            }
            return propertySelector;
        }

        /// <summary>
        /// Reads a link's value from its parent: it loads the parent, applies the link's getter,
        /// and, for a non-null result of type PathLinkT, stores a WeakTargetHolder of it as the
        /// link's loader and returns it. A parent that cannot be loaded, a null result or a result
        /// of another type leaves the loader null and returns null; callers test the loader to
        /// decide whether to map anything.
        /// </summary>
        private PathLinkT MapLink<ParentValueT, PathLinkT>(IRepository<ParentValueT> parentReference, ListCacheBase<PathLinkT> pathLink) where ParentValueT : class where PathLinkT : class
        {
            ParentValueT parent;
            if (!parentReference.TryLoad(out parent))
            {
                pathLink.SetLoader(null);
                return default(PathLinkT);
            }
            object link = pathLink.GetConverter()(parent);
            if (link != null)
            {
                if (link is PathLinkT)
                {
                    PathLinkT unmarshalledLink = (PathLinkT)link;
                    pathLink.SetLoader(new WeakTargetHolder<PathLinkT>(unmarshalledLink));
                    return unmarshalledLink;
                }
            }
            pathLink.SetLoader(null);
            return default(PathLinkT);
        }

        /// <summary>
        /// Finds or creates the root-level enumerable link for a property of an object. The entry's
        /// set also receives child links mapped there by parent links, and those carry a mapping,
        /// so only a link without one is reused. It returns true when a link is reused; a new link
        /// is already in the set but not loaded.
        /// </summary>
        private bool TryGetEnumerableLink(DataSourceHolder source, Type fromType, string fromPath, out EnumerableCache link)
        {
            ItemSetCollection eventLink = GetPropertyLinkHandler(source).GetEntries().GetOrCreate(fromPath);
            HashSet<EnumerableCache> enumerableLinks = eventLink.GetAkvItems();
            link = enumerableLinks.Where(item => item.GetMapping() == null).FirstOrDefault();
            if (link != null)
            {
                return true;
            }
            link = new EnumerableCache(fromType, fromPath);
            link.SetConverter(GetPropertySelector(fromType, fromPath));
            eventLink.GetAkvItems().Add(link);
            return false;
        }

        /// <summary>
        /// Child form: the link lives in the parent's GetLookupByCode under the property name, and
        /// the parent PropertyLink is recorded as the Left case of its mapping, whether or not the
        /// link already existed.
        /// </summary>
        private bool TryGetEnumerableLink(PropertyLink source, Type fromType, string fromPath, out EnumerableCache link)
        {
            bool exists = TryGetChildEnumerableLink(source, fromType, fromPath, out link);
            link.SetMapping(EitherFactory.Left<PropertyLink, EnumerableCache>(source));
            return exists;
        }

        /// <summary>
        /// Same as above with an EnumerableCache parent, recorded as the Right case of the mapping.
        /// </summary>
        private bool TryGetEnumerableLink(EnumerableCache source, Type fromType, string fromPath, out EnumerableCache link)
        {
            bool exists = TryGetChildEnumerableLink(source, fromType, fromPath, out link);
            link.SetMapping(EitherFactory.Right<PropertyLink, EnumerableCache>(source));
            return exists;
        }

        /// <summary>
        /// Shared lookup for child enumerable links. A new link gets its cached getter and is
        /// stored in the parent unloaded.
        /// </summary>
        private bool TryGetChildEnumerableLink(IPropertyRegistry source, Type fromType, string fromPath, out EnumerableCache link)
        {
            if (source.GetLookupByCode().TryGetValue(fromPath, out link))
                return true;
            link = new EnumerableCache(fromType, fromPath);
            link.SetConverter(GetPropertySelector(fromType, fromPath));
            source.GetLookupByCode().Add(fromPath, link);
            return false;
        }

        /// <summary>
        /// Root-level property link for a property of an object, reused on the same terms as the
        /// enumerable form above: only a link without a mapping is taken.
        /// </summary>
        private bool TryGetPropertyLink(DataSourceHolder source, Type fromType, string fromPath, out PropertyLink link)
        {
            ItemSetCollection eventLink = GetPropertyLinkHandler(source).GetEntries().GetOrCreate(fromPath);
            HashSet<PropertyLink> propertyLinks = eventLink.GetEcItems();
            link = propertyLinks.Where(item => item.GetMapping() == null).FirstOrDefault();
            if (link != null)
            {
                return true;
            }
            link = new PropertyLink(fromType, fromPath);
            link.SetConverter(GetPropertySelector(fromType, fromPath));
            eventLink.GetEcItems().Add(link);
            return false;
        }

        /// <summary>
        /// Child property link under a PropertyLink, keyed by property name in GetLookupByName and
        /// recorded as the Left case of its mapping.
        /// </summary>
        private bool TryGetPropertyLink(PropertyLink source, Type fromType, string fromPath, out PropertyLink link)
        {
            if (source.GetLookupByName().TryGetValue(fromPath, out link))
                return true;
            link = new PropertyLink(fromType, fromPath);
            link.SetConverter(GetPropertySelector(fromType, fromPath));
            link.SetMapping(EitherFactory.Left<PropertyLink, EnumerableCache>(source));
            source.GetLookupByName().Add(link.GetPropertyName(), link);
            return false;
        }

        /// <summary>
        /// Child property link under an EnumerableCache template, recorded as the Right case of its
        /// mapping.
        /// </summary>
        private bool TryGetPropertyLink(EnumerableCache source, Type fromType, string fromPath, out PropertyLink link)
        {
            if (source.GetLookupByName().TryGetValue(fromPath, out link))
                return true;
            link = new PropertyLink(fromType, fromPath);
            link.SetConverter(GetPropertySelector(fromType, fromPath));
            link.SetMapping(EitherFactory.Right<PropertyLink, EnumerableCache>(source));
            source.GetLookupByName().Add(link.GetPropertyName(), link);
            return false;
        }

        /// <summary>
        /// Undoes LoadItems for one element. The link's handlers are removed from the element, the
        /// element's own cloned child links are unmapped and unloaded, and one attachment of the
        /// element is released.
        /// </summary>
        private void UnloadItem(EnumerableCache link, DataSourceHolder item, LookupCache itemLinks)
        {
            foreach (IMessageSubscriber handler in link.GetSequence())
                RemoveMappedHandler(item, handler);

            foreach (KeyValuePair<string, IReadOnlyCollection<IMessageSubscriber>> propertyHandlers in link.GetIndex())
                foreach (IMessageSubscriber handler in propertyHandlers.Value)
                    RemoveMappedPropertyHandler(item, propertyHandlers.Key, handler);

            foreach (KeyValuePair<string, PropertyLink> propertyLink in itemLinks.GetEntries())
            {
                RemoveMappedPropertyLink(item, propertyLink.Value);
                UnloadPropertyLink(propertyLink.Value);
            }

            foreach (KeyValuePair<string, EnumerableCache> enumerableLink in itemLinks.GetAuxiliaryEntries())
            {
                RemoveMappedEnumerableLink(item, enumerableLink.Value);
                UnloadEnumerableLink(enumerableLink.Value);
            }

            DetachSource(item);
        }

        /// <summary>
        /// Tracks each element of a collection for an enumerable link. An element that is already
        /// tracked only has its revision raised, so the revision counts extra occurrences: an
        /// element present twice has revision 1 and needs two removals before it is unloaded. A new
        /// element is attached, gets clones of every child template that read from it, and receives
        /// the link's handlers.
        /// </summary>
        private void LoadItems(EnumerableCache link, IEnumerable value)
        {
            foreach (object obj in value)
            {
                // Null elements have nothing to observe and are not tracked;
                // HandleRemoveCollectionChanged skips them in the same way.
                if (obj == null)
                    continue;

                var item = new DataSourceHolder(obj);
                LookupCache itemLinks;
                if (link.GetEntries().TryGetValue(item.GetSource(), out itemLinks))
                {
                    itemLinks.SetRevision(itemLinks.GetRevision() + 1);
                    continue;
                }

                itemLinks = new LookupCache();
                // Each tracked element holds one attachment, which the DetachSource in UnloadItem
                // releases.
                AttachSource(item);

                foreach (KeyValuePair<string, PropertyLink> sourceLink in link.GetLookupByName())
                {
                    // Each element gets its own clone because a clone's loader holds a value read
                    // from that element; the template in GetLookupByName only serves as the
                    // pattern.
                    PropertyLink destLink = ClonePropertyLink(sourceLink.Value);
                    itemLinks.GetEntries().Add(sourceLink.Key, destLink);
                    AddMappedPropertyLink(item, destLink);
                    LoadPropertyLink<object>(item.GetSource(), destLink);
                }

                foreach (KeyValuePair<string, EnumerableCache> sourceLink in link.GetLookupByCode())
                {
                    EnumerableCache destLink = CloneEnumerableLink(sourceLink.Value);
                    itemLinks.GetAuxiliaryEntries().Add(sourceLink.Key, destLink);
                    AddMappedEnumerableLink(item, destLink);
                    LoadEnumerableLink(item.GetSource(), destLink);
                }

                foreach (IMessageSubscriber handler in link.GetSequence())
                    AddMappedHandler(item, handler);

                foreach (KeyValuePair<string, IReadOnlyCollection<IMessageSubscriber>> propertyHandlers in link.GetIndex())
                    foreach (IMessageSubscriber handler in propertyHandlers.Value)
                        AddMappedPropertyHandler(item, propertyHandlers.Key, handler);

                link.GetEntries().Add(item.GetSource(), itemLinks);
            }
        }

        /// <summary>
        /// Counts attachments of a collection. The first one (counter 0) adds the shared
        /// CollectionChanged listener if the collection can still be loaded and implements
        /// INotifyCollectionChanged, and every call adds one.
        /// </summary>
        private void AttachCollection(FilterableSource source)
        {
            CounterWithItems enumerableLinkHandler = GetEnumerableLinkHandler(source);
            IEnumerable collection;
            if (enumerableLinkHandler.GetCounter() == 0 && source.GetSource().TryLoad(out collection) && collection is INotifyCollectionChanged)
            {
                WeakEventManagerBase<CollectionSource, INotifyCollectionChanged>.AddListener((INotifyCollectionChanged)collection, _weakSourceCollectionChanged);
            }
            enumerableLinkHandler.SetCounter(enumerableLinkHandler.GetCounter() + 1);
        }

        /// <summary>
        /// Reverse of AttachCollection: at count 1 the listener is removed and the collection's
        /// entry is dropped from _enumerableLinkHandlers; otherwise the count goes down by one. It
        /// returns false if the collection has no entry.
        /// </summary>
        private bool DetachCollection(FilterableSource source)
        {
            CounterWithItems enumerableLinkHandler;
            if (!TryGetEnumerableLinkHandler(source, out enumerableLinkHandler))
                return false;
            if (enumerableLinkHandler.GetCounter() == 1)
            {
                IEnumerable collection;
                if (source.GetSource().TryLoad(out collection) && collection is INotifyCollectionChanged)
                {
                    WeakEventManagerBase<CollectionSource, INotifyCollectionChanged>.RemoveListener((INotifyCollectionChanged)collection, _weakSourceCollectionChanged);
                }
                return _enumerableLinkHandlers.Remove(source.GetSource());
            }
            enumerableLinkHandler.SetCounter(enumerableLinkHandler.GetCounter() - 1);
            return true;
        }

        /// <summary>
        /// Leaves an unloaded link as it is. Otherwise every tracked element is unloaded, the link
        /// is unregistered from its collection, one attachment is released, and the link is left
        /// empty and unloaded so LoadEnumerableLink can fill it again.
        /// </summary>
        private void UnloadEnumerableLink(EnumerableCache link)
        {
            if (link.GetLoader() != null)
            {
                var source = new FilterableSource(link.GetLoader());
                foreach (KeyValuePair<IRepository<object>, LookupCache> item in link.GetEntries())
                {
                    var itemSource = new DataSourceHolder(item.Key);
                    UnloadItem(link, itemSource, item.Value);
                }
                RemoveMappedEnumerableLink(source, link);
                DetachCollection(source);
                link.GetEntries().Clear();
                link.SetLoader(null);
            }
        }

        /// <summary>
        /// Adds a newly created child template to an enumerable link that is already loaded. Each
        /// tracked element gets a clone, mapped onto the element and loaded from it, as if the
        /// child had existed when the element was loaded.
        /// </summary>
        private void LinkEnumerableItems(EnumerableCache source, EnumerableCache link)
        {
            foreach (KeyValuePair<IRepository<object>, LookupCache> item in source.GetEntries())
            {
                EnumerableCache destLink = CloneEnumerableLink(link);
                item.Value.GetAuxiliaryEntries().Add(destLink.GetPropertyName(), destLink);
                var itemSource = new DataSourceHolder(item.Key);
                AddMappedEnumerableLink(itemSource, destLink);
                LoadEnumerableLink(item.Key, destLink);
            }
        }

        /// <summary>
        /// Reads the collection from the parent. If there is one, the link is registered with it,
        /// the collection is attached and its elements are tracked.
        /// </summary>
        private void LoadEnumerableLink(IRepository<object> parentReference, EnumerableCache link)
        {
            IEnumerable value = MapLink<object, IEnumerable>(parentReference, link);
            if (link.GetLoader() != null)
            {
                var source = new FilterableSource(link.GetLoader());
                AddMappedEnumerableLink(source, link);
                AttachCollection(source);
                // value is non-null here, because MapLink sets the loader only for a non-null
                // result.
                LoadItems(link, value);
            }
        }

        /// <summary>
        /// Counts attachments of an object, creating its CacheState if needed. The first attachment
        /// (revision 0) adds the shared PropertyChanged listener if the object can still be loaded
        /// and implements INotifyPropertyChanged; every call adds one.
        /// </summary>
        private void AttachSource(DataSourceHolder source)
        {
            CacheState propertyLinkHandler = GetPropertyLinkHandler(source);
            object target;
            if (propertyLinkHandler.GetRevision() == 0 && source.GetSource().TryLoad(out target) && target is INotifyPropertyChanged)
            {
                WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.AddListener((INotifyPropertyChanged)target, _weakSourcePropertyChanged);
            }
            propertyLinkHandler.SetRevision(propertyLinkHandler.GetRevision() + 1);
        }

        /// <summary>
        /// Reverse of AttachSource: at revision 1 the listener is removed and the object's
        /// CacheState is dropped; otherwise the revision goes down by one.
        /// </summary>
        private bool DetachSource(DataSourceHolder source)
        {
            CacheState propertyLinkHandler;
            if (!TryGetPropertyLinkHandler(source, out propertyLinkHandler))
                return false;
            if (propertyLinkHandler.GetRevision() == 1)
            {
                object target;
                if (source.GetSource().TryLoad(out target) && target is INotifyPropertyChanged)
                {
                    WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.RemoveListener((INotifyPropertyChanged)target, _weakSourcePropertyChanged);
                }
                return _propertyLinkHandlers.Remove(source.GetSource());
            }
            propertyLinkHandler.SetRevision(propertyLinkHandler.GetRevision() - 1);
            return true;
        }

        /// <summary>
        /// Reverse of LoadPropertyLink, depth first. The link's handlers and child links are
        /// removed from its current value, the children are unloaded, and the value is detached
        /// before the loader is cleared; an unloaded link is left as it is.
        /// </summary>
        private void UnloadPropertyLink(PropertyLink link)
        {
            if (link.GetLoader() != null)
            {
                var source = new DataSourceHolder(link.GetLoader());

                foreach (IMessageSubscriber handler in link.GetSequence())
                    RemoveMappedHandler(source, handler);

                foreach (KeyValuePair<string, IReadOnlyCollection<IMessageSubscriber>> propertyHandlers in link.GetIndex())
                    foreach (IMessageSubscriber handler in propertyHandlers.Value)
                        RemoveMappedPropertyHandler(source, propertyHandlers.Key, handler);

                foreach (PropertyLink propertyLink in link.GetLookupByName().Values)
                {
                    RemoveMappedPropertyLink(source, propertyLink);
                    UnloadPropertyLink(propertyLink);
                }

                foreach (EnumerableCache enumerableLink in link.GetLookupByCode().Values)
                {
                    RemoveMappedEnumerableLink(source, enumerableLink);
                    UnloadEnumerableLink(enumerableLink);
                }

                DetachSource(source);
                link.SetLoader(null);
            }
        }

        /// <summary>
        /// Property-link form of LinkEnumerableItems: each element already tracked gets a clone of
        /// the new child, which is mapped onto the element and loaded from it.
        /// </summary>
        private void LinkPropertyItems(EnumerableCache source, PropertyLink link)
        {
            foreach (KeyValuePair<IRepository<object>, LookupCache> item in source.GetEntries())
            {
                PropertyLink destLink = ClonePropertyLink(link);
                item.Value.GetEntries().Add(destLink.GetPropertyName(), destLink);
                var itemSource = new DataSourceHolder(item.Key);
                AddMappedPropertyLink(itemSource, destLink);
                LoadPropertyLink<object>(item.Key, destLink);
            }
        }

        /// <summary>
        /// Reads the link's value from its parent and, if there is one, attaches to it and maps
        /// onto it everything the link carries: its whole-object and per-property handlers and its
        /// child links, each of which is then loaded from that value in turn. For x =&gt; x.A.B,
        /// the link for A attaches the value of x.A, registers the link for B under "B" on that
        /// value and loads it from there.
        /// </summary>
        private void LoadPropertyLink<T>(IRepository<T> parentReference, PropertyLink link) where T : class
        {
            // MapLink leaves the value in the link's loader; a null loader means there is nothing
            // to map.
            MapLink<T, object>(parentReference, link);
            if (link.GetLoader() != null)
            {
                var source = new DataSourceHolder(link.GetLoader());
                AttachSource(source);

                foreach (IMessageSubscriber handler in link.GetSequence())
                    AddMappedHandler(source, handler);

                foreach (KeyValuePair<string, IReadOnlyCollection<IMessageSubscriber>> propertyHandlers in link.GetIndex())
                    foreach (IMessageSubscriber handler in propertyHandlers.Value)
                        AddMappedPropertyHandler(source, propertyHandlers.Key, handler);

                foreach (PropertyLink propertyLink in link.GetLookupByName().Values)
                {
                    AddMappedPropertyLink(source, propertyLink);
                    LoadPropertyLink<object>(source.GetSource(), propertyLink);
                }

                foreach (EnumerableCache enumerableLink in link.GetLookupByCode().Values)
                {
                    AddMappedEnumerableLink(source, enumerableLink);
                    LoadEnumerableLink(link.GetLoader(), enumerableLink);
                }
            }
        }

        /// <summary>
        /// Copy of a link's definition as a new link object; see CopyLink.
        /// </summary>
        private PropertyLink ClonePropertyLink(PropertyLink source)
        {
            PropertyLink destLink = new PropertyLink(source.GetValueType(), source.GetPropertyName());
            CopyLink(destLink, source);
            return destLink;
        }

        private EnumerableCache CloneEnumerableLink(EnumerableCache source)
        {
            EnumerableCache destLink = new EnumerableCache(source.GetValueType(), source.GetPropertyName());
            CopyLink(destLink, source);
            return destLink;
        }

        /// <summary>
        /// Copies the getter and handler lists and clones child links recursively, so the copy has
        /// the same subtree shape but its own link objects. Handler instances are shared with the
        /// source, and the loader is not copied.
        /// </summary>
        private void CopyLink(IPropertyRegistry dest, IPropertyRegistry source)
        {
            dest.SetConverter(source.GetConverter());
            dest.GetSequence().AddRange(source.GetSequence());
            foreach (KeyValuePair<string, IReadOnlyCollection<IMessageSubscriber>> sourceProperty in source.GetIndex())
                dest.GetIndex().AddRange(sourceProperty.Key, sourceProperty.Value);
            foreach (KeyValuePair<string, PropertyLink> sourceProperty in source.GetLookupByName())
                dest.GetLookupByName().Add(sourceProperty.Key, ClonePropertyLink(sourceProperty.Value));
            foreach (KeyValuePair<string, EnumerableCache> sourceProperty in source.GetLookupByCode())
                dest.GetLookupByCode().Add(sourceProperty.Key, CloneEnumerableLink(sourceProperty.Value));
        }

        /// <summary>
        /// Calls every handler of a link and of all links below it, each given the name-recording
        /// callback. It is used after a link's value is replaced, since every value below it may
        /// have changed too.
        /// </summary>
        private void NotifyHandlers(IPropertyRegistry source)
        {
            foreach (IMessageSubscriber handler in source.GetSequence())
                handler.Subscribe(_propertyChangingHandler);

            foreach (IReadOnlyCollection<IMessageSubscriber> propertyHandlers in source.GetIndex().Values)
                foreach (IMessageSubscriber handler in propertyHandlers)
                    handler.Subscribe(_propertyChangingHandler);

            foreach (PropertyLink propertyLink in source.GetLookupByName().Values)
                NotifyHandlers(propertyLink);

            foreach (EnumerableCache enumerableLink in source.GetLookupByCode().Values)
                NotifyHandlers(enumerableLink);
        }

        /// <summary>
        /// For each link over the collection, releases one occurrence of every non-null removed
        /// element. An element at revision 0 is unloaded and dropped, while one at a higher
        /// revision only loses one count; an element that is not tracked throws.
        /// </summary>
        private void HandleRemoveCollectionChanged(CounterWithItems source, IEnumerable value)
        {
            foreach (EnumerableCache link in source.GetItems())
            {
                foreach (object obj in value)
                {
                    if (obj == null)
                        continue;

                    var item = new DataSourceHolder(obj);
                    LookupCache itemLinks;
                    if (link.GetEntries().TryGetValue(item.GetSource(), out itemLinks))
                    {
                        if (itemLinks.GetRevision() == 0)
                        {
                            UnloadItem(link, item, itemLinks);
                            link.GetEntries().Remove(item.GetSource());
                        }
                        else
                        {
                            itemLinks.SetRevision(itemLinks.GetRevision() - 1);
                        }
                    }
                    else
                    {
                        throw new Exception(ResourceStrings.Lookup(-467660168));
                    }
                }
            }
        }

        /// <summary>
        /// Unloads and forgets every tracked element of every link over the collection; the caller
        /// then reloads them from the collection's current contents.
        /// </summary>
        private void HandleResetCollectionChanged(CounterWithItems source)
        {
            foreach (EnumerableCache link in source.GetItems())
            {
                foreach (KeyValuePair<IRepository<object>, LookupCache> item in link.GetEntries())
                {
                    var itemSource = new DataSourceHolder(item.Key);
                    UnloadItem(link, itemSource, item.Value);
                }
                link.GetEntries().Clear();
            }
        }

        /// <summary>
        /// Tracks the added elements for every link over the collection, with duplicates counted by
        /// LoadItems.
        /// </summary>
        private void HandleAddCollectionChanged(CounterWithItems source, IEnumerable value)
        {
            foreach (EnumerableCache link in source.GetItems())
                LoadItems(link, value);
        }

        /// <summary>
        /// Parses a lambda body into a chain of PathSegment nodes, starting at the parameter. The
        /// body is walked from the outermost member inward, and each new segment is put in front of
        /// the previous one, so x =&gt; x.A.B gives A with next B. A call to the method named by
        /// EnumerableExtensions.GetCachedValue() is stepped through to its first argument and marks
        /// the member it is applied to as enumerable. Fields, other calls, a call directly on
        /// another such call, or any other node throws; a body that is the parameter itself gives
        /// null.
        /// </summary>
        private static PathSegment GenerateTargetEventHandlerEvent(Expression source)
        {
            PropertyInfo propertyInfo = null;
            PathSegment memberLink = null;
            bool isLastElementEnumerable = false;

            while (source.NodeType != ExpressionType.Parameter)
            {
                if (source is MemberExpression)
                {
                    MemberExpression memberExpression = (MemberExpression)source;
                    propertyInfo = memberExpression.Member as PropertyInfo;
                    if (propertyInfo == null)
                    {
                        throw new Exception(ResourceStrings.Lookup(-467660225));
                    }
                    PathSegment newMemberEventLink;
                    // The member counts as enumerable only directly under the call and only when
                    // one of its property type's interfaces is IEnumerable; otherwise it becomes a
                    // plain property segment.
                    if (isLastElementEnumerable && propertyInfo.PropertyType.GetInterfaces().Contains(typeof(IEnumerable)))
                    {
                        newMemberEventLink = new PathSegment(propertyInfo.DeclaringType, propertyInfo.Name, PathKind.EnumerableProperty);
                    }
                    else
                    {
                        newMemberEventLink = new PathSegment(propertyInfo.DeclaringType, propertyInfo.Name, PathKind.Property);
                    }

                    if (memberLink != null)
                    {
                        newMemberEventLink.SetNext(memberLink);
                    }
                    memberLink = newMemberEventLink;

                    source = memberExpression.Expression;
                    // The flag applies only to the member directly under the call, so it is reset
                    // after each member.
                    isLastElementEnumerable = false;
                }
                else if (!isLastElementEnumerable && source is MethodCallExpression)
                {
                    MethodCallExpression methodCall = (MethodCallExpression)source;
                    if (methodCall.Method.Name != EnumerableExtensions.GetCachedValue())
                    {
                        throw new Exception(ResourceStrings.Lookup(-467659815));
                    }
                    // Continues with the call's first argument, the value the call is applied to.
                    source = methodCall.Arguments[0];
                    isLastElementEnumerable = true;
                }
                else
                {
                    throw new Exception(ResourceStrings.Lookup(-467659901));
                }
            }
            return memberLink;
        }

        /// <summary>
        /// Shared step behind every Subscribe overload. It attaches the root object, adding one
        /// attachment per subscription, then parses the path and builds or extends the link tree
        /// from the root.
        /// </summary>
        private void LinkMember<T, SrcT>(T source, Expression<Func<T, SrcT>> path, bool expand, IMessageSubscriber handler)
        {
            var sourceHolder = new DataSourceHolder(source);
            AttachSource(sourceHolder);
            PathSegment segment = GenerateTargetEventHandlerEvent(path.Body);
            LinkPath(sourceHolder.GetSource(), segment, expand, handler);
        }

        /// <summary>
        /// Builds the part of the tree under a root object. With expand false, the last segment
        /// gets no link: the handler waits on that property name of the object before it. With
        /// expand true, every segment gets a link and the handler sits on the last one, so it also
        /// runs for changes raised by the final value itself.
        /// </summary>
        private void LinkPath(IRepository<object> parentReference, PathSegment segment, bool expand, IMessageSubscriber handler)
        {
            var source = new DataSourceHolder(parentReference);
            if (segment == null)
            {
                // An empty path (x => x) puts the handler on the whole root object.
                AddMappedHandler(source, handler);
                return;
            }
            if (!expand && segment.GetNext() == null)
            {
                AddMappedPropertyHandler(source, segment.GetPropertyName(), handler);
                return;
            }
            if (segment.GetKind() == PathKind.Property)
            {
                PropertyLink link;
                // An existing root link is reused and extended. The recursion runs before loading,
                // so a new link's children and handlers are only recorded while it is unloaded,
                // and LoadPropertyLink then maps them all at once.
                bool exists = TryGetPropertyLink(source, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists)
                {
                    // TryGetPropertyLink has already placed a new root link in the entry's set, so
                    // only loading is left.
                    LoadPropertyLink<object>(source.GetSource(), link);
                }
            }
            else if (segment.GetKind() == PathKind.EnumerableProperty)
            {
                EnumerableCache link;
                bool exists = TryGetEnumerableLink(source, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists)
                {
                    LoadEnumerableLink(source.GetSource(), link);
                }
            }
            else
            {
                throw new InvalidEnumException(segment.GetKind(), ResourceStrings.Lookup(-467659866));
            }
        }

        /// <summary>
        /// Same walk one level down. A new child is mapped onto the parent's current value and
        /// loaded only if the parent is loaded; otherwise LoadPropertyLink maps it when the parent
        /// gets a value.
        /// </summary>
        private void LinkPath(PropertyLink parent, PathSegment segment, bool expand, IMessageSubscriber handler)
        {
            if (segment == null)
            {
                AddHandler(parent, handler);
                return;
            }
            if (!expand && segment.GetNext() == null)
            {
                AddPropertyHandler(parent, segment.GetPropertyName(), handler);
                return;
            }
            if (segment.GetKind() == PathKind.Property)
            {
                PropertyLink link;
                bool exists = TryGetPropertyLink(parent, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists && parent.GetLoader() != null)
                {
                    var source = new DataSourceHolder(parent.GetLoader());
                    AddMappedPropertyLink(source, link);
                    LoadPropertyLink<object>(parent.GetLoader(), link);
                }
            }
            else if (segment.GetKind() == PathKind.EnumerableProperty)
            {
                EnumerableCache link;
                bool exists = TryGetEnumerableLink(parent, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists && parent.GetLoader() != null)
                {
                    var source = new DataSourceHolder(parent.GetLoader());
                    AddMappedEnumerableLink(source, link);
                    LoadEnumerableLink(parent.GetLoader(), link);
                }
            }
            else
            {
                throw new InvalidEnumException(segment.GetKind(), ResourceStrings.Lookup(-467659866));
            }
        }

        /// <summary>
        /// Below an enumerable link, children are templates: a new child is not loaded itself but
        /// cloned into every element already tracked, and elements added later receive clones
        /// through LoadItems.
        /// </summary>
        private void LinkPath(EnumerableCache parent, PathSegment segment, bool expand, IMessageSubscriber handler)
        {
            if (segment == null)
            {
                AddHandler(parent, handler);
                return;
            }
            if (!expand && segment.GetNext() == null)
            {
                AddPropertyHandler(parent, segment.GetPropertyName(), handler);
                return;
            }
            if (segment.GetKind() == PathKind.Property)
            {
                PropertyLink link;
                bool exists = TryGetPropertyLink(parent, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists && parent.GetLoader() != null)
                {
                    LinkPropertyItems(parent, link);
                }
            }
            else if (segment.GetKind() == PathKind.EnumerableProperty)
            {
                EnumerableCache link;
                bool exists = TryGetEnumerableLink(parent, segment.GetDeclaringType(), segment.GetPropertyName(), out link);
                LinkPath(link, segment.GetNext(), expand, handler);
                if (!exists && parent.GetLoader() != null)
                {
                    LinkEnumerableItems(parent, link);
                }
            }
            else
            {
                throw new InvalidEnumException(segment.GetKind(), ResourceStrings.Lookup(-467659866));
            }
        }

        /// <summary>
        /// Subscribes an ActionRelay around action along the whole path, with expand true, so the
        /// last segment gets its own link.
        /// </summary>
        public void Subscribe<T, SrcT>(T source, Expression<Func<T, SrcT>> path, Action action)
        {
            ActionRelay actionRelay = new ActionRelay(action);
            LinkMember(source, path, true, actionRelay);
        }

        /// <summary>
        /// Same, with preEvaluator and action wrapped in a ConditionalSubscription.
        /// </summary>
        public void Subscribe<T, SrcT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Action action)
        {
            ConditionalSubscription subscription = new ConditionalSubscription(preEvaluator, action);
            LinkMember(source, path, true, subscription);
        }

        /// <summary>
        /// ReflectionExtensions.GetMemberName reduces destinationPath to a member name, which is
        /// passed to the subscriber together with preEvaluator and action.
        /// </summary>
        public void Subscribe<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Action action, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            NamedConditionalSubscription subscription = new NamedConditionalSubscription(preEvaluator, action, destinationPropertyName);
            LinkMember(source, path, true, subscription);
        }

        /// <summary>
        /// Same reduction of destinationPath, with action wrapped in a DeferredStringAction.
        /// </summary>
        public void Subscribe<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Action action, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            DeferredStringAction actionArgFunction = new DeferredStringAction(action, destinationPropertyName);
            LinkMember(source, path, true, actionArgFunction);
        }

        /// <summary>
        /// The subscriber here is a ValueRelay that carries only the destination member name.
        /// </summary>
        public void Subscribe<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Expression<Func<DestT>> destinationPath)
        {
            ValueRelay valueRelay = new ValueRelay(ReflectionExtensions.GetMemberName<DestT>(destinationPath));
            LinkMember(source, path, true, valueRelay);
        }

        /// <summary>
        /// Destination member name and preEvaluator, wrapped in a ConditionalNamedSubscription.
        /// </summary>
        public void Subscribe<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            ConditionalNamedSubscription subscription = new ConditionalNamedSubscription(preEvaluator, destinationPropertyName);
            LinkMember(source, path, true, subscription);
        }

        /// <summary>
        /// Uses the same subscriber as the matching Subscribe overload but with expand false: the
        /// last segment is watched only as a property name on the object before it, so changes
        /// raised by the final value itself are not observed.
        /// </summary>
        public void SubscribeLazy<T, SrcT>(T source, Expression<Func<T, SrcT>> path, Action action)
        {
            ActionRelay actionRelay = new ActionRelay(action);
            LinkMember(source, path, false, actionRelay);
        }

        /// <summary>
        /// Lazy form of the ConditionalSubscription overload.
        /// </summary>
        public void SubscribeLazy<T, SrcT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Action action)
        {
            ConditionalSubscription subscription = new ConditionalSubscription(preEvaluator, action);
            LinkMember(source, path, false, subscription);
        }

        /// <summary>
        /// Lazy form of the NamedConditionalSubscription overload.
        /// </summary>
        public void SubscribeLazy<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Action action, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            NamedConditionalSubscription subscription = new NamedConditionalSubscription(preEvaluator, action, destinationPropertyName);
            LinkMember(source, path, false, subscription);
        }

        /// <summary>
        /// Lazy form of the DeferredStringAction overload.
        /// </summary>
        public void SubscribeLazy<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Action action, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            DeferredStringAction actionArgFunction = new DeferredStringAction(action, destinationPropertyName);
            LinkMember(source, path, false, actionArgFunction);
        }

        /// <summary>
        /// Lazy form of the ValueRelay overload.
        /// </summary>
        public void SubscribeLazy<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Expression<Func<DestT>> destinationPath)
        {
            ValueRelay valueRelay = new ValueRelay(ReflectionExtensions.GetMemberName<DestT>(destinationPath));
            LinkMember(source, path, false, valueRelay);
        }

        /// <summary>
        /// Lazy form of the ConditionalNamedSubscription overload.
        /// </summary>
        public void SubscribeLazy<T, SrcT, DestT>(T source, Expression<Func<T, SrcT>> path, Func<bool> preEvaluator, Expression<Func<DestT>> destinationPath)
        {
            string destinationPropertyName = ReflectionExtensions.GetMemberName<DestT>(destinationPath);
            ConditionalNamedSubscription subscription = new ConditionalNamedSubscription(preEvaluator, destinationPropertyName);
            LinkMember(source, path, false, subscription);
        }

        /// <summary>
        /// One node of a parsed path: the property's declaring type and name, its kind, and the
        /// next segment toward the end of the path, which is null for the last one.
        /// </summary>
        private sealed class PathSegment
        {
            /// <summary>
            /// The declaring type keys the getter cache, so the getter compiled for it is shared by
            /// every link on that property.
            /// </summary>
            private readonly Type _declaringType;
            private readonly string _propertyName;
            private readonly PathKind _kind;
            private PathSegment _next;

            public PathSegment(Type declaringType, string propertyName, PathKind kind)
            {
                _declaringType = declaringType;
                _propertyName = propertyName;
                _kind = kind;
            }

            public Type GetDeclaringType()
            {
                return _declaringType;
            }

            public string GetPropertyName()
            {
                return _propertyName;
            }

            public PathKind GetKind()
            {
                return _kind;
            }

            public PathSegment GetNext()
            {
                return _next;
            }

            public void SetNext(PathSegment next)
            {
                _next = next;
            }
        }

        /// <summary>
        /// LinkPath turns Property segments into PropertyLink nodes and EnumerableProperty segments
        /// into EnumerableCache nodes; any other value throws there.
        /// </summary>
        private enum PathKind
        {
            Property = 0,
            EnumerableProperty = 1,
        }
    }
}

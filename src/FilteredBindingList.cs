/*
 * Keeps a read-only list in step with a source list, holding just the source items that pass a
 * predicate. The constructor fills a private list from the source once and wraps it in a read-only
 * view. It then registers a listener on the source, so later source changes are replayed as a
 * rebuild, an add, a remove or a re-test of a changed item. Callers read the result through
 * GetFilteredView.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

    public sealed class FilteredBindingList<T> where T : ModelObjectBase
    {
        private readonly ReadOnlyCustomBindingList<T> _Source;
        private readonly Func<T, Boolean> predicate;
        /// <summary>
        /// This is the only list the class mutates; the read-only view built from it is what
        /// callers get.
        /// </summary>
        private readonly CustomBindingList<T> destination;
        private readonly WeakEventListener<ListChangedArgs> _SourceChanged;
        private readonly ReadOnlyCustomBindingList<T> _Destination;

        public FilteredBindingList(Func<T, Boolean> predicate, ReadOnlyCustomBindingList<T> source)
        {

            this.predicate = predicate;
            this._Source = source;
            this.destination = new CustomBindingList<T>();
            this.destination.AddRange(FilteredBindingList<T>.FilterSequenceOfElementsByPredicate(predicate, source));
            this._Destination = new ReadOnlyCustomBindingList<T>(this.destination);
            // The handler acts on four change types: Reset rebuilds everything, ItemChanged
            // re-tests the item, ItemAdded adds the item if it passes, and ItemDeleted removes it.
            // Any other change type is ignored.
            this._SourceChanged = new WeakEventListener<ListChangedArgs>(new EventHandler<ListChangedArgs>((o, e) =>
            {

                if (e.ListChangedType == ListChangedType.Reset)
                {
                    this.destination.ReplaceAll(FilteredBindingList<T>.FilterSequenceOfElementsByPredicate(this.predicate, this._Source));
                    return;
                }
                else
                {
                    if (e.ListChangedType == ListChangedType.ItemChanged)
                    {
                        T item = (T)e.GetAddedOrRemovedItem();
                        Boolean existingFilterPredicate = this.predicate(item);
                        // Checking membership before acting keeps each item in the list at most
                        // once. A failing item that is present is removed, a passing item that is
                        // absent is added, and a passing item that is already present is left
                        // alone.
                        Boolean existingDestinationView = this.destination.Contains(item);
                        if (!existingFilterPredicate)
                        {
                            if (existingDestinationView)
                            {
                                this.destination.Remove(item);
                                return;
                            }
                        }
                        if (existingFilterPredicate && !existingDestinationView)
                        {
                            this.destination.Add(item);
                            return;
                        }
                    }
                    else if (e.ListChangedType == ListChangedType.ItemAdded)
                    {
                        T item = (T)e.GetAddedOrRemovedItem();
                        if (this.predicate(item))
                        {
                            this.destination.Add(item);
                            return;
                        }
                    }
                    else if (e.ListChangedType == ListChangedType.ItemDeleted)
                    {
                        T item = (T)e.GetAddedOrRemovedItem();
                        // Removal is attempted without testing the predicate, so it also runs for
                        // items that were never added.
                        this.destination.Remove(item);
                    }
                }
            }));
            // Registration comes last, after the private list and its view exist, because the
            // handler writes to them.
            WeakEventManagerBase<ListSource, IDelegateSubscriber>.AddListener(source, this._SourceChanged);
        }

        public ReadOnlyCustomBindingList<T> GetFilteredView()
        {
            var @this = this;
            return @this._Destination;
        }

        /// <summary>
        /// The result is lazy, so the predicate runs when AddRange or ReplaceAll enumerates it,
        /// against the source as it is at that moment.
        /// </summary>
        private static IEnumerable<T> FilterSequenceOfElementsByPredicate(Func<T, Boolean> predicate, IList<T> list)
        {
            return list.Where(a => predicate(a));
        }
    }

/*
 * Behaviour for a DevExpress GridControl that re-fits the table view's column widths whenever the
 * shown data changes. It subscribes to the items source: an IBindingList through ListChanged
 * alone, anything else through CollectionChanged plus PropertyChanged on each item. Every such
 * event, a new items source and the grid's Loaded event call BestFit, which queues the column fit
 * on the dispatcher. Handlers are added on attach and for a new source, and removed for the old
 * source and on detach, so the behaviour keeps no subscriptions to data it no longer shows.
 */
using DevExpress.Xpf.Grid;
using Fasterflect;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace Views {
    public sealed class TableViewBestFitBehavior : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            // A source set before the behaviour attaches raises no ItemsSourceChanged, so it has
            // to be hooked here.
            if (AssociatedObject.ItemsSource != null)
            {
                this.HookChanged(AssociatedObject.ItemsSource);
            }

            AssociatedObject.ItemsSourceChanged += this.itemsSourceChanged;
            AssociatedObject.Loaded += this.__OnLoaded;
        }

        void __OnLoaded(object sender, RoutedEventArgs arg)
        {
            this.BestFit();
        }

        protected override void OnDetaching()
        {
            // Unhooks the current source and its items so they keep no reference to this behaviour
            // after it is removed.
            this.UnhookChanged(AssociatedObject.ItemsSource);
            AssociatedObject.ItemsSourceChanged -= this.itemsSourceChanged;
            AssociatedObject.Loaded -= this.__OnLoaded;

            base.OnDetaching();
        }

        private void BestFit()
        {
            // Only a TableView has columns to fit; any other view type makes this a no-op.
            var tableView = AssociatedObject.View as TableView;

            if (tableView != null)
            {
                // Runs at Background priority so the grid can finish applying the change and
                // laying out before widths are measured; each event queues its own call.
                Dispatcher.BeginInvoke(new Action<TableView>(a => a.BestFitColumns()), DispatcherPriority.Background, tableView);
            }
        }

        private void itemsSourceChanged(object sender, ItemsSourceChangedEventArgs args)
        {
            if (args.OldItemsSource != null)
            {
                this.UnhookChanged(args.OldItemsSource);
            }

            if (args.NewItemsSource != null)
            {
                this.HookChanged(args.NewItemsSource);
            }

            this.BestFit();
        }

        private void HookChanged(object itemsSource)
        {
            // Binding lists report item edits through ListChanged as well, so no per-item hooks
            // are needed and the method returns early.
            var x = itemsSource as IBindingList;

            if (x != null)
            {
                x.ListChanged += this.ListChanged;
                return;
            }

            // Both are tried: a source that does not notify of additions still gets its current
            // items hooked for property changes.
            this.HookCollectionChanged(itemsSource);
            this.HookIteratorChanged(itemsSource);
        }

        private void UnhookChanged(object itemsSource)
        {
            var x = itemsSource as IBindingList;

            if (x != null)
            {
                x.ListChanged -= this.ListChanged;
                return;
            }

            this.UnhookCollectionChanged(itemsSource);
            this.UnHookIteratorChanged(itemsSource);
        }

        private void HookCollectionChanged(object itemsSource)
        {
            var x = itemsSource as INotifyCollectionChanged;

            if (x != null)
            {
                x.CollectionChanged += this.CollectionChanged;
            }
        }

        private void UnhookCollectionChanged(object itemsSource)
        {
            var x = itemsSource as INotifyCollectionChanged;

            if (x != null)
            {
                x.CollectionChanged -= this.CollectionChanged;
            }
        }

        /// <summary>
        /// Walks the whole collection, so hooking costs one pass over every item.
        /// </summary>
        private void HookIteratorChanged(object itemsSource)
        {
            var iterator = itemsSource as IEnumerable;

            if (iterator != null)
            {
                foreach (var y in iterator)
                {
                    var z = y as INotifyPropertyChanged;
                    if (z != null)
                    {
                        z.PropertyChanged += this.OnPropertyChanged;
                    }
                }
            }
        }

        private void UnHookIteratorChanged(object itemsSource)
        {
            var iterator = itemsSource as IEnumerable;

            if (iterator != null)
            {
                foreach (var y in iterator)
                {
                    var z = y as INotifyPropertyChanged;
                    if (z != null)
                    {
                        z.PropertyChanged -= this.OnPropertyChanged;
                    }
                }
            }
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Added items are hooked and removed items unhooked before the refit, keeping per-item
            // subscriptions in step with the collection.
            if (args.NewItems != null)
            {
                this.HookIteratorChanged(args.NewItems);
            }

            if (args.OldItems != null)
            {
                this.UnHookIteratorChanged(args.OldItems);
            }
            this.BestFit();
        }

        /// <summary>
        /// Any property change on any hooked item triggers a refit, whatever property changed.
        /// </summary>
        private void OnPropertyChanged(object o, PropertyChangedEventArgs args)
        {
            this.BestFit();
        }

        private void ListChanged(object o, ListChangedEventArgs args)
        {
            this.BestFit();
        }
    }
}

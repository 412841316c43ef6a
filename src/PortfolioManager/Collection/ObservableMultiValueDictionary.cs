/*
 * Keeps a dictionary from each key to a list of values and exposes every list only as an
 * ObservableReadOnlyCollection, while callers add and remove values through this class. All
 * key-level state lives in one ObservableDictionary of GroupEntry records; its CollectionChanged
 * events are caught, their items rewritten to public key/read-only-list pairs, and raised again to
 * this class's subscribers. ModificationCount changes only when a key appears or disappears, and
 * GroupEnumerator compares it to fail fast. Adding or removing a value inside an existing group
 * does not change the count and raises no event here.
 */
namespace PortfolioManager.Collection {
	using System;
	using System.Linq;
	using System.Collections;
	using System.Threading;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Collections.Specialized;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// The dictionary interface hands out the read-only wrappers, so outside code can read and
	/// observe a group but cannot change it directly.
	/// </summary>
	public sealed class ObservableMultiValueDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, ObservableReadOnlyCollection<TValue>>, INotifyCollectionChanged, INotifyPropertyChanged {
		#region Private struct 'GroupEntry'

		/// <summary>
		/// Both fields point to the same underlying list: Items is the writable list used
		/// internally, and ReadOnlyItems is the wrapper given out. Because the struct only holds
		/// references, a copy returned by TryGetValue still changes the stored list.
		/// </summary>
		private struct GroupEntry {
			public ObservableRangeCollection<TValue> Items;
			public ObservableReadOnlyCollection<TValue> ReadOnlyItems;
		}
		#endregion

		/// <summary>
		/// Keys map to GroupEntry records; key-level changes here produce the events that
		/// ListenForCollectionChanges re-raises.
		/// </summary>
		private readonly ObservableDictionary<TKey, GroupEntry> TheDictionary;
		/// <summary>
		/// Changes only when a key is added, a key is removed or the dictionary is cleared;
		/// GroupEnumerator reads it to detect those changes.
		/// </summary>
		private Int32 ModificationCount;
		/// <summary>
		/// Backing delegate for CollectionChanged, updated lock-free by the event accessors.
		/// </summary>
		private NotifyCollectionChangedEventHandler CollectionChangedDelegate;

		public ObservableMultiValueDictionary() {
			TheDictionary = new ObservableDictionary<TKey, GroupEntry>(false);
			TheDictionary.EventSenderOverride = this;
			TheDictionary.CollectionChanged += this.ListenForCollectionChanges;
		}

		public ObservableMultiValueDictionary(IEqualityComparer<TKey> comparer) {
			TheDictionary = new ObservableDictionary<TKey, GroupEntry>(comparer, false);
			TheDictionary.EventSenderOverride = this;
			TheDictionary.CollectionChanged += this.ListenForCollectionChanges;
		}

		/// <summary>
		/// The event hookup comes before AddRange, so the keys added by the seed data already go
		/// through ListenForCollectionChanges.
		/// </summary>
		public ObservableMultiValueDictionary(IEnumerable<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> dictionary) {
			TheDictionary = new ObservableDictionary<TKey, GroupEntry>(false);
			TheDictionary.EventSenderOverride = this;
			TheDictionary.CollectionChanged += this.ListenForCollectionChanges;
			this.AddRange(dictionary);
		}

		public ObservableMultiValueDictionary(IEnumerable<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> dictionary, IEqualityComparer<TKey> comparer) {
			TheDictionary = new ObservableDictionary<TKey, GroupEntry>(comparer, false);
			TheDictionary.EventSenderOverride = this;
			TheDictionary.CollectionChanged += this.ListenForCollectionChanges;
			this.AddRange(dictionary);
		}

		public Int32 Count {
			get { return this.TheDictionary.Count; }
		}

		public IEnumerable<TKey> Keys {
			get {return this.TheDictionary.Keys; }
		}

		/// <summary>
		/// Projects each stored entry to its read-only wrapper, so a GroupEntry never leaves the
		/// class.
		/// </summary>
		public IEnumerable<ObservableReadOnlyCollection<TValue>> Values {
			get { return this.TheDictionary.Values.Select(entry => entry.ReadOnlyItems); }
		}

		/// <summary>
		/// Gets a reference to an internal collection of values for the specified key
		/// </summary>
		public ObservableReadOnlyCollection<TValue> this[TKey key] {
			get {
				ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

				GroupEntry values;
				// The indexer throws for a missing key; TryGetValue is the non-throwing lookup.
				if (this.TheDictionary.TryGetValue(key, out values))
					return values.ReadOnlyItems;

				throw new KeyNotFoundException(ResourceStrings.Lookup(-467427591));
			}
		}

		/// <summary>
		/// Adds a value for the specified key to the dictionary.
		/// </summary>
		public void AddValue(TKey key, TValue value) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			GroupEntry values;
			// A new key gets a fresh list that already holds the value before the entry is stored,
			// so the dictionary's Add event carries a non-empty group. An existing key only
			// appends to the shared list, which leaves ModificationCount unchanged.
			if (!this.TheDictionary.TryGetValue(key, out values)) {
				values.Items = new ObservableRangeCollection<TValue>();
				values.ReadOnlyItems = new ObservableReadOnlyCollection<TValue>(values.Items);
				values.Items.Add(value);
				this.TheDictionary.Add(key, values);
				this.ModificationCount++;
			}
			else
				values.Items.Add(value);
		}

		/// <summary>
		/// Dictionaries are applied in array order, and a key that occurs in several of them ends
		/// up with all their values appended in that order. For example, merging {k: [1]} with {k:
		/// [2, 3]} gives {k: [1, 2, 3]}.
		/// </summary>
		public static ObservableMultiValueDictionary<TKey, TValue> Merge(IReadOnlyDictionary<TKey, ObservableReadOnlyCollection<TValue>>[] dictionaries) {
			var union = new ObservableMultiValueDictionary<TKey, TValue>();
			foreach (IReadOnlyDictionary<TKey, ObservableReadOnlyCollection<TValue>> dictionary in dictionaries)
				union.AddRange(dictionary);
			return union;
		}

		/// <summary>
		/// Adds a series of multi-values from the provided enumerable key-value pair collection, where the key is the indexing value.
		/// </summary>
		public void AddRange(IEnumerable<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> source) {
			foreach (KeyValuePair<TKey, IReadOnlyCollection<TValue>> pair in source)
				this.AddRange(this.TheDictionary, pair.Key, pair.Value);
		}

		public void AddRange(IEnumerable<KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>> source) {
			foreach (KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>> pair in source)
				this.AddRange(this.TheDictionary, pair.Key, pair.Value);
		}

		public void AddRange(TKey key, IEnumerable<TValue> values) {
			ArgumentGuard.NotNull(values, ResourceStrings.Lookup(-467427836));
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			AddRange(this.TheDictionary, key, values);
		}

		/// <summary>
		/// The source parameter is the dictionary being written to, and every caller passes
		/// TheDictionary. A new key is created with a list seeded from values, and an existing key
		/// appends them. An empty values sequence for a new key therefore stores an empty group.
		/// </summary>
		private void AddRange(ObservableDictionary<TKey, GroupEntry> source, TKey key, IEnumerable<TValue> values) {
			GroupEntry destination;
			if (!source.TryGetValue(key, out destination)) {
				destination.Items = new ObservableRangeCollection<TValue>(values);
				destination.ReadOnlyItems = new ObservableReadOnlyCollection<TValue>(destination.Items);
				source.Add(key, destination);
				this.ModificationCount++;
			}
			else
				destination.Items.AddRange(values);
		}

		public void Clear() {
			this.TheDictionary.Clear();
			this.ModificationCount++;
		}

		public Boolean ContainsEntry(TKey key, TValue value) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			GroupEntry values;
			if (this.TheDictionary.TryGetValue(key, out values))
				return values.Items.Contains(value);
			return false;
		}

		public Boolean ContainsKey(TKey key) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));
			return this.TheDictionary.ContainsKey(key);
		}

		/// <summary>
		/// Linear scan over every group until the first match.
		/// </summary>
		public Boolean ContainsValue(TValue value) {
			foreach (KeyValuePair<TKey, GroupEntry> collection in this.TheDictionary) {
				if (collection.Value.Items.Contains(value))
					return true;
			}
			return false;
		}

		public IEnumerator<KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>> GetEnumerator() {
			return new GroupEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		public Boolean Remove(TKey key) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			Boolean removed = this.TheDictionary.Remove(key);
			if (removed)
				this.ModificationCount++;
			return removed;
		}

		public Boolean Remove(TKey key, TValue value) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			GroupEntry container;
			if (this.TheDictionary.TryGetValue(key, out container)) {
				// When the group's only item is the value, the whole key is removed, so this
				// method never leaves an empty group behind. For example, removing a from [a]
				// drops the key and bumps ModificationCount, while removing a from [a, b] leaves
				// [b] and changes no count.
				if (container.Items.Count == 1 && container.Items.Contains(value)) {
					this.TheDictionary.Remove(key);
					this.ModificationCount++;
					return true;
				}
				// Returns false when the value is not in the group.
				return container.Items.Remove(value);
			}
			return false;
		}

		public Boolean TryGetValue(TKey key, out ObservableReadOnlyCollection<TValue> value) {
			ArgumentGuard.NotNullGeneric(key, ResourceStrings.Lookup(-467427826));

			GroupEntry values;
			if (this.TheDictionary.TryGetValue(key, out values)) {
				value = values.ReadOnlyItems;
				return true;
			}
			// The out value is null on a miss, unlike the indexer, which throws.
			value = null;
			return false;
		}

		/// <summary>
		/// Re-raises each inner dictionary change with its GroupEntry pairs mapped to public pairs,
		/// keeping the original action and indices. The sender is passed on exactly as received.
		/// </summary>
		private void ListenForCollectionChanges(Object sender, NotifyCollectionChangedEventArgs e) {
			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
					this.InvokeCollectionChanged(sender, new NotifyCollectionChangedEventArgs(e.Action, MapValues(e.NewItems), e.NewStartingIndex));
					break;
				case NotifyCollectionChangedAction.Remove:
					this.InvokeCollectionChanged(sender, new NotifyCollectionChangedEventArgs(e.Action, MapValues(e.OldItems), e.OldStartingIndex));
					break;
				case NotifyCollectionChangedAction.Replace:
					this.InvokeCollectionChanged(sender, new NotifyCollectionChangedEventArgs(e.Action, MapValues(e.NewItems), MapValues(e.OldItems), e.OldStartingIndex));
					break;
				case NotifyCollectionChangedAction.Move:
					// Move uses the overload taking the moved items, then the new index, then the
					// old index.
					this.InvokeCollectionChanged(sender, new NotifyCollectionChangedEventArgs(e.Action, MapValues(e.OldItems), e.NewStartingIndex, e.OldStartingIndex));
					break;
				case NotifyCollectionChangedAction.Reset:
					// Reset carries no items, so the original arguments are forwarded unchanged.
					this.InvokeCollectionChanged(sender, e);
					break;
				default:
					throw new InvalidEnumException(e.Action, ResourceStrings.Lookup(-467427823));
			}
		}

		/// <summary>
		/// Expects every item to be a KeyValuePair of key and GroupEntry; the result is a new list,
		/// so subscribers never get the inner collection.
		/// </summary>
		private static IList MapValues(IList collection) {
			return collection
				.Cast<KeyValuePair<TKey, GroupEntry>>()
				.Select(pair => new KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>(pair.Key, pair.Value.ReadOnlyItems))
				.ToList();
		}

		private void InvokeCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
			// The handler is copied to a local first, so an unsubscribe on another thread between
			// the null check and the call cannot cause a call on null.
			NotifyCollectionChangedEventHandler collectionChangedDelegate = this.CollectionChangedDelegate;
			if (collectionChangedDelegate != null)
				collectionChangedDelegate(sender, e);
		}

		#region Public event 'CollectionChanged'

		public event NotifyCollectionChangedEventHandler CollectionChanged {
			add {
				NotifyCollectionChangedEventHandler originalValue = this.CollectionChangedDelegate;
				while (true) {
					NotifyCollectionChangedEventHandler valueToCompare = originalValue;
					// Compare-and-swap loop: the combined delegate is stored only if the field
					// still holds the value it was built from. Otherwise the loop retries with the
					// newer value, so concurrent subscriptions are not lost.
					originalValue = Interlocked.CompareExchange(ref this.CollectionChangedDelegate, (NotifyCollectionChangedEventHandler)Delegate.Combine(valueToCompare, value), valueToCompare);
					if (ReferenceEquals(originalValue, valueToCompare))
						break;
				}
			}
			remove {
				NotifyCollectionChangedEventHandler originalValue = this.CollectionChangedDelegate;
				while (true) {
					NotifyCollectionChangedEventHandler valueToCompare = originalValue;
					originalValue = Interlocked.CompareExchange(ref this.CollectionChangedDelegate, (NotifyCollectionChangedEventHandler)Delegate.Remove(valueToCompare, value), valueToCompare);
					if (ReferenceEquals(originalValue, valueToCompare))
						break;
				}
			}
		}
		#endregion
		#region Public event 'PropertyChanged'

		/// <summary>
		/// Handlers are attached straight to the inner dictionary, so property notifications come
		/// from it without any remapping.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged {
			add { this.TheDictionary.PropertyChanged += value; }
			remove { this.TheDictionary.PropertyChanged -= value; }
		}
		#endregion

		#region Private sealed class 'GroupEnumerator'

		/// <summary>
		/// Wraps the inner dictionary's enumerator and yields each key with its read-only list.
		/// </summary>
		private sealed class GroupEnumerator : IEnumerator<KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>>, System.Collections.IEnumerator {
			#region Private enum 'EnumeratorState'

			/// <summary>
			/// Ended is 0, so it is also the enum's default value.
			/// </summary>
			private enum EnumeratorState {
				Ended = 0,
				NotStarted = 1,
				Positioned = 2
			}
			#endregion

			private readonly ObservableMultiValueDictionary<TKey, TValue> Owner;
			/// <summary>
			/// Snapshot of the owner's count, taken at construction and compared on each MoveNext
			/// and Reset.
			/// </summary>
			private readonly Int32 OwnerModificationCount;

			private IEnumerator<KeyValuePair<TKey, GroupEntry>> Enumerator;
			private KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>> CurrentItem;
			private EnumeratorState State;

			public GroupEnumerator(ObservableMultiValueDictionary<TKey, TValue> owner) {
				this.Owner = owner;
				this.Enumerator = owner.TheDictionary.GetEnumerator();
				this.OwnerModificationCount = owner.ModificationCount;
				this.CurrentItem = new KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>();
				this.State = EnumeratorState.NotStarted;
			}

			public void Dispose() {
				this.Enumerator.Dispose();
			}

			/// <summary>
			/// Throws only after a key was added or removed, or the dictionary was cleared;
			/// value-level edits inside a group do not stop enumeration.
			/// </summary>
			public Boolean MoveNext() {
				if (this.OwnerModificationCount != this.Owner.ModificationCount)
					throw new InvalidOperationException(ResourceStrings.Lookup(-467428913));

				if (this.Enumerator.MoveNext()) {
					this.CurrentItem = new KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>(this.Enumerator.Current.Key, this.Enumerator.Current.Value.ReadOnlyItems);
					this.State = EnumeratorState.Positioned;
					return true;
				}
				// After the end, Current falls back to a default pair with a null key for
				// reference types and a null list.
				this.CurrentItem = new KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>();
				this.State = EnumeratorState.Ended;
				return false;
			}

			/// <summary>
			/// The typed Current does not check State; before the first MoveNext or after the end
			/// it returns the default pair.
			/// </summary>
			public KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>> Current {
				get { return this.CurrentItem; }
			}

			/// <summary>
			/// The non-generic Current throws before the first MoveNext and after the end, instead
			/// of returning the default pair.
			/// </summary>
			Object System.Collections.IEnumerator.Current {
				get {
					if (this.State == EnumeratorState.Ended)
						throw new InvalidOperationException(ResourceStrings.Lookup(-467427759));
					if (this.State == EnumeratorState.NotStarted)
						throw new InvalidOperationException(ResourceStrings.Lookup(-467427694));
					return this.CurrentItem;
				}
			}

			/// <summary>
			/// Disposes the old inner enumerator and gets a new one, so enumeration restarts from
			/// the dictionary's current contents.
			/// </summary>
			void System.Collections.IEnumerator.Reset() {
				if (this.OwnerModificationCount != this.Owner.ModificationCount)
					throw new InvalidOperationException(ResourceStrings.Lookup(-467428913));
				this.Enumerator.Dispose();
				this.Enumerator = this.Owner.TheDictionary.GetEnumerator();
				this.CurrentItem = new KeyValuePair<TKey, ObservableReadOnlyCollection<TValue>>();
				this.State = EnumeratorState.NotStarted;
			}
		}
		#endregion
	}
}

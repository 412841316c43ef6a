/*
 * Groups the objects of a ReadOnlyCustomBindingList by a caller-supplied selector and keeps that
 * grouping in step with the list. ObjectsByGroup holds the grouping, and Map records the group
 * each object was last filed under, keyed by its TemporaryKey. Both are built from the list first,
 * and then a weak listener applies Reset, ItemAdded, ItemChanged and ItemDeleted notifications to
 * both. Map is needed because, after an edit, the selector only gives the new group, not the one
 * the object has to be removed from.
 */
namespace PortfolioManager.Collection {
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.ComponentModel;
	using PortfolioManager.DatabaseModel;
	using PortfolioManager.Collection.BindingList;
	using PortfolioManager.Collection;

	/// <summary>
	/// Provides a view for organizing and hierarchialize any masters and their details
	/// </summary>
	public sealed class SynchronizedGroupedObjectsView<GroupT, ObjectT> where GroupT : IEqualityComparer<GroupT> where ObjectT : ModelObjectBase {
		private readonly Func<ObjectT, GroupT> GetGroupForObjet;
		private readonly ReadOnlyCustomBindingList<ObjectT> Source;
		/// <summary>
		/// Holds the group each object was last placed in; ItemChanged reads it to find the old
		/// group.
		/// </summary>
		private readonly Dictionary<TemporaryKey, GroupT> Map;
		private readonly WeakEventListener<ListChangedArgs> WeakListChangedSubscriber;

		/// <summary>
		/// Gets a multidictionary of all masters to their details
		/// </summary>
		public ObservableMultiValueDictionary<GroupT, ObjectT> ObjectsByGroup { get; } = new ObservableMultiValueDictionary<GroupT, ObjectT>();

		/// <summary>
		/// Creates a new instance and populates the initial mappings from masters to their details
		/// </summary>
		public SynchronizedGroupedObjectsView(Func<ObjectT, GroupT> getGroupForObjet, ReadOnlyCustomBindingList<ObjectT> objects) {
			GetGroupForObjet = getGroupForObjet;
			Source = objects;

			this.MapGroupObjects(this.ObjectsByGroup, objects);

			this.Map = new Dictionary<TemporaryKey, GroupT>();
			// Add throws on a duplicate TemporaryKey, so the initial list must not repeat one.
			this.MapObjectsToGroup(this.Map, objects);

			this.WeakListChangedSubscriber = new WeakEventListener<ListChangedArgs>(new EventHandler<ListChangedArgs>((sender, e) => {
				switch (e.ListChangedType) {
					// Both structures are rebuilt from scratch from the current list contents.
					case ListChangedType.Reset:
						this.Map.Clear();
						this.MapObjectsToGroup(this.Map, this.Source);
						this.ObjectsByGroup.Clear();
						this.MapGroupObjects(this.ObjectsByGroup, this.Source);
						break;
					case ListChangedType.ItemChanged: {
						ObjectT sourceObject = (ObjectT)e.GetSourceObject();
						// Objects without a Map entry are ignored. For a tracked object whose
						// selector result changes from group A to group B, the object is removed
						// from A, which drops A if it was A's only member, then added to B, and
						// Map is set to B. Groups are compared with
						// EqualityComparer<GroupT>.Default.
						if (this.Map.TryGetValue(sourceObject.TemporaryKey, out GroupT oldKey)) {
							GroupT newKey = this.GetGroupForObjet(sourceObject);
							if (!EqualityComparer<GroupT>.Default.Equals(oldKey, newKey)) {
								this.OnItemDeleted(oldKey, sourceObject);
								this.OnItemAdded(newKey, sourceObject);
								this.Map[sourceObject.TemporaryKey] = newKey;
							}
						}
						break; }
					case ListChangedType.ItemAdded: {
						ObjectT sourceObject = (ObjectT)e.GetSourceObject();
						// New objects are put into the map, so later edits to them are tracked.
						GroupT addedKey = this.GetGroupForObjet(sourceObject);
						// The indexer overwrites an existing entry for the same TemporaryKey
						// instead of throwing as Add does.
						this.Map[sourceObject.TemporaryKey] = addedKey;
						this.OnItemAdded(addedKey, sourceObject);
						break; }
					case ListChangedType.ItemDeleted: {
						ObjectT sourceObject = (ObjectT)e.GetSourceObject();
						// The group is recomputed from the object's current state by the selector,
						// not read from Map.
						this.OnItemDeleted(sourceObject);
						break; }
				}
			}));
			// The subscription is made last, after both structures are populated.
			WeakEventManagerBase<ListSource, IDelegateSubscriber>.AddListener(objects, this.WeakListChangedSubscriber);
		}

		/// <summary>
		/// Objects are first collected into a PropertyDependencyTree keyed by group, then the whole
		/// batch is passed to AddRange in a single call.
		/// </summary>
		private void MapGroupObjects(ObservableMultiValueDictionary<GroupT, ObjectT> propertiesByInstruments, IEnumerable<ObjectT> propertyBindings) {
			PropertyDependencyTree<GroupT, ObjectT> dictionary = new PropertyDependencyTree<GroupT, ObjectT>();
			foreach (ObjectT binding in propertyBindings) {
				GroupT key = this.GetGroupForObjet(binding);
				dictionary.Add(key, binding);
			}
			propertiesByInstruments.AddRange(dictionary);
		}

		private void MapObjectsToGroup(Dictionary<TemporaryKey, GroupT> map, IEnumerable<ObjectT> propertyBindings) {
			GroupT key;
			foreach (ObjectT item in propertyBindings) {
				key = this.GetGroupForObjet(item);
				map.Add(item.TemporaryKey, key);
			}
		}

		private void OnItemDeleted(ObjectT binding) {
			GroupT key = this.GetGroupForObjet(binding);
			this.OnItemDeleted(key, binding);
		}

		private void OnItemDeleted(GroupT key, ObjectT binding) {
			// Removing an object's last occurrence in its group also removes the group key.
			this.ObjectsByGroup.Remove(key, binding);
		}

		private void OnItemAdded(ObjectT binding) {
			GroupT key = this.GetGroupForObjet(binding);
			this.OnItemAdded(key, binding);
		}

		private void OnItemAdded(GroupT key, ObjectT binding) {
			this.ObjectsByGroup.AddValue(key, binding);
		}
	}
}

/*
 * Tracks changes to child objects but redirects every notification (delete, save, update and
 * Register) to the parent's tracker by registering the parent model, so any child change marks the
 * parent as changed. GetObjects turns the pending, non-None change records into display entries. A
 * deletion becomes a plain string, while saved and updated records become ChangeSummary objects
 * whose PropertyChanges hold values, nested association lists and nested value dictionaries.
 * Associated sources are expanded by calling their own GetObjects, so the output can nest to any
 * depth.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;

public sealed class ParentChangeRelay<TKey, T> : ChangeTracker<T>, IObjectListSource where TKey : ModelObjectBase where T : ModelObjectBase
{
    private readonly TKey mainModel;
    private readonly ChangeTracker<TKey> mainModelReplayModel;

    public ParentChangeRelay(TKey mainModel, ChangeTracker<TKey> mainModelReplayModel, string name, IObjectEvents<T> importStrategy) : base(name, importStrategy)
    {
        this.mainModel = mainModel;
        this.mainModelReplayModel = mainModelReplayModel;
    }

    /// <summary>
    /// Committing does no work at this level, and the base implementation is not called.
    /// </summary>
    protected override void OnCommitted()
    {
    }

    protected override void OnObjectDeleted(object publisher, ValueEventArgs<T> args)
    {
        base.OnObjectDeleted(publisher, args);
        this.mainModelReplayModel.Register(this.mainModel);
    }

    protected override void OnObjectSaved(object publisher, ValueEventArgs<T> args)
    {
        base.OnObjectSaved(publisher, args);
        this.mainModelReplayModel.Register(this.mainModel);
    }

    protected override void OnObjectUpdated(object publisher, ValueEventArgs<T> args)
    {
        base.OnObjectUpdated(publisher, args);
        this.mainModelReplayModel.Register(this.mainModel);
    }

    /// <summary>
    /// The child object itself is not recorded here; only the parent is registered with its own
    /// tracker.
    /// </summary>
    public override void Register(T state)
    {
        this.mainModelReplayModel.Register(this.mainModel);
    }

    public IReadOnlyList<object> GetObjects()
    {
        ChangeRecord<T> action = default(ChangeRecord<T>);
        ResultList<object> result = new ResultList<object>();

        // Records in state None are left out of the output.
        IEnumerable<ChangeRecord<T>> enumerable = this.GetPendingChanges().Values.Where(a => a.GetState() != SaveState.None);

        foreach (ChangeRecord<T> businessModel in enumerable)
        {
            action = businessModel;

            // Falls back to an empty name when TryGetDisplayName fails.
            string realName = this.TryGetDisplayName(action.GetObject(), out string typeName) ? typeName : string.Empty;

            if (action.GetState() == SaveState.Deleted)
            {
                result.Add(this.GetCollectionName() + ResourceStrings.Lookup(-467521568) + realName + ResourceStrings.Lookup(-467521721));
            }
            else if (action.GetState() == SaveState.Saved)
            {
                // Saved records list current values only, whereas Updated records list
                // previous/current pairs. All three helpers write into one PropertyChanges
                // dictionary, so a key may appear in only one of old values, associations and new
                // values, or Add throws.
                ChangeSummary businessModelAction =
                    new ChangeSummary(this.GetCollectionName() + ResourceStrings.Lookup(-467521568) + realName +
                                      ResourceStrings.Lookup(-467521632));

                this.PreviousOrCurrentValues(action.GetOldValues(), businessModelAction.PropertyChanges);
                this.PreviousControllers(action.GetAssociations(), businessModelAction.PropertyChanges);
                this.PreviousOrCurrentControllerDictionaries(action.GetNewValues(), businessModelAction.PropertyChanges);

                result.Add(businessModelAction);
            }
            else if (action.GetState() == SaveState.Updated)
            {
                ChangeSummary businessModelAction =
                    new ChangeSummary(this.GetCollectionName() + ResourceStrings.Lookup(-467521568) + realName +
                                      ResourceStrings.Lookup(-467521651));

                this.PreviousValues(action.GetOldValues(), businessModelAction.PropertyChanges);
                this.PreviousControllers(action.GetAssociations(), businessModelAction.PropertyChanges);
                this.PreviousControllerDictionaries(action.GetNewValues(), businessModelAction.PropertyChanges);

                result.Add(businessModelAction);
            }
            else
            {
                // Any state other than Deleted, Saved or Updated aborts the whole listing.
                throw new UnknownStateException(action.GetState(), ResourceStrings.Lookup(-467521708));
            }
        }

        return result;
    }

    private void PreviousValues(System.Collections.Generic.IReadOnlyDictionary<string, ValueChange> changes, System.Collections.Generic.Dictionary<string, object> actions)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, ValueChange> kv in changes)
        {
            // Both sides pass through ToDisplayValue, so the stored pair holds display forms
            // rather than raw values.
            ValueChange propertyChanges = new ValueChange(this.ToDisplayValue(kv.Value.PreviousValue), this.ToDisplayValue(kv.Value.CurrentValue));

            actions.Add(kv.Key, propertyChanges);
        }
    }

    private void PreviousControllers(System.Collections.Generic.IReadOnlyDictionary<string, IObjectListSource> controllers, System.Collections.Generic.Dictionary<string, object> actions)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, IObjectListSource> kv in controllers)
        {
            // Recurses into the associated source, so its pending changes appear as a nested list
            // under the association name.
            actions.Add(kv.Key, kv.Value.GetObjects());
        }
    }

    private void PreviousControllerDictionaries(System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.Dictionary<string, ValueChange>> changes, System.Collections.Generic.Dictionary<string, object> actions)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, ValueChange>> kv in changes)
        {
            // Each key gets its own nested dictionary, so property names only need to be unique
            // within one entry.
            System.Collections.Generic.Dictionary<string, object> pcs = new System.Collections.Generic.Dictionary<string, object>();

            this.PreviousValues(kv.Value, pcs);

            actions.Add(kv.Key, pcs);
        }
    }

    private void PreviousOrCurrentControllerDictionaries(System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.Dictionary<string, ValueChange>> changes, System.Collections.Generic.Dictionary<string, object> actions)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, ValueChange>> kv in changes)
        {
            System.Collections.Generic.Dictionary<string, object> pcs = new System.Collections.Generic.Dictionary<string, object>();

            this.PreviousOrCurrentValues(kv.Value, pcs);

            actions.Add(kv.Key, pcs);
        }
    }

    private void PreviousOrCurrentValues(System.Collections.Generic.IReadOnlyDictionary<string, ValueChange> changes, System.Collections.Generic.Dictionary<string, object> actions)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, ValueChange> kv in changes)
        {
            // Only the current value is kept; the previous value is dropped.
            actions.Add(kv.Key, this.ToDisplayValue(kv.Value.CurrentValue));
        }
    }
}

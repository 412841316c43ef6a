/*
 * Keeps the bindings of a set of dependency properties while a trigger property is null. The
 * constructor hooks a change callback onto the trigger property for the given type. When the
 * trigger goes from a value to null, the callback saves and clears the preserved bindings. When it
 * goes from null back to a value, the callback reapplies them. Saved bindings are held per target
 * object under weak references, and entries for collected targets are pruned on each such change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

public sealed class BindingPreserver
{
    private readonly DependencyProperty triggerProperty;
    private readonly DependencyProperty[] preservedProperties;
    /// <summary>
    /// Keyed by the target's identity hash; distinct objects can share a hash, so each key holds a
    /// collection of (weak target, bindings) pairs, each array parallel to preservedProperties.
    /// </summary>
    private readonly PropertyDependencyTree<int, KeyValuePair<WeakReference<DependencyObject>, Binding[]>> savedBindings;

    public BindingPreserver(Type type, DependencyProperty dp, params DependencyProperty[] otherProperties) {
        this.triggerProperty = dp;
        this.preservedProperties = otherProperties;
        this.savedBindings = new PropertyDependencyTree<int, KeyValuePair<WeakReference<DependencyObject>, Binding[]>>();
        // OverrideMetadata ties the callback to this type only, and WPF rejects a second override
        // of the same property for the same type.
        dp.OverrideMetadata(type, new FrameworkPropertyMetadata(new PropertyChangedCallback(this.OnTriggerPropertyChanged)));
        return;
    }

    private void RemoveDeadTargets() {
        // Walks snapshot lists so Remove changes the tree, not the sequences being enumerated.
        foreach (KeyValuePair<int, IReadOnlyCollection<KeyValuePair<WeakReference<DependencyObject>, Binding[]>>> entry in this.savedBindings.ToList<KeyValuePair<int, IReadOnlyCollection<KeyValuePair<WeakReference<DependencyObject>, Binding[]>>>>()) {
            foreach (KeyValuePair<WeakReference<DependencyObject>, Binding[]> item in entry.Value.ToList<KeyValuePair<WeakReference<DependencyObject>, Binding[]>>()) {
                DependencyObject target;
                if (!item.Key.TryGetTarget(out target)) {
                    this.savedBindings.Remove(entry.Key, item);
                }
            }
        }
    }

    private Binding[] GetSavedBindings(DependencyObject targetObject) {
        // RuntimeHelpers.GetHashCode ignores any GetHashCode override, matching the by-reference
        // comparison below.
        int key = RuntimeHelpers.GetHashCode(targetObject);
        Binding[] bindings = null;
        IReadOnlyCollection<KeyValuePair<WeakReference<DependencyObject>, Binding[]>> candidates;
        if (this.savedBindings.TryGetValue(key, out candidates)) {
            foreach (KeyValuePair<WeakReference<DependencyObject>, Binding[]> candidate in candidates) {
                DependencyObject target;
                if (candidate.Key.TryGetTarget(out target) && ReferenceEquals(target, targetObject)) {
                    bindings = candidate.Value;
                    break;
                }
            }
        }
        // A target seen for the first time gets an all-null array as long as preservedProperties,
        // so callers can index it directly.
        if (bindings == null) {
            bindings = new Binding[this.preservedProperties.Length];
            WeakReference<DependencyObject> reference = new WeakReference<DependencyObject>(targetObject);
            KeyValuePair<WeakReference<DependencyObject>, Binding[]> kvp = new KeyValuePair<WeakReference<DependencyObject>, Binding[]>(reference, bindings);
            this.savedBindings.Add(key, kvp);
        }
        return bindings;
    }

    private void OnTriggerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        // Example with properties A and B where only B is bound: the array becomes [null,
        // bindingB] and only B is cleared.
        if ((e.NewValue == null) && (e.OldValue != null)) {
            this.RemoveDeadTargets();
            Binding[] bindingArray1 = this.GetSavedBindings(d);
            for (int index0 = 0; index0 < this.preservedProperties.Length; index0++) {
                if (BindingOperations.IsDataBound(d, this.preservedProperties[index0])) {
                    bindingArray1[index0] = BindingOperations.GetBinding(d, this.preservedProperties[index0]);
                    BindingOperations.ClearBinding(d, this.preservedProperties[index0]);
                }
            }
            return;
        }
        // Changes from one non-null value to another do neither step.
        if ((e.NewValue != null) && (e.OldValue == null)) {
            this.RemoveDeadTargets();
            Binding[] bindingArray2 = this.GetSavedBindings(d);
            for (int index1 = 0; index1 < this.preservedProperties.Length; index1++) {
                if (bindingArray2[index1] != null) {
                    BindingOperations.SetBinding(d, this.preservedProperties[index1], bindingArray2[index1]);
                }
            }
        }
    }
}

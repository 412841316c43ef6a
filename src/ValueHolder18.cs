/*
 * Immutable wrapper around one T0 value with value equality: two holders are equal and hash alike
 * when their values are equal under EqualityComparer<T0>.Default.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueHolder18<T0> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 value;

    [DebuggerHidden]
    public ValueHolder18(T0 value) {
        this.value = value;
    }

    public T0 Value {
        get {
            return this.value;
        }
    }

    [DebuggerHidden]
    public override bool Equals(object obj) {
        ValueHolder18<T0> that = obj as ValueHolder18<T0>;
        if (that != null) {
            return EqualityComparer<T0>.Default.Equals(this.value, that.value);
        }
        return false;
    }

    [DebuggerHidden]
    public override int GetHashCode() {
        // A null value hashes to 0 by the default comparer, giving -2126203729.
        return -2126203729 + EqualityComparer<T0>.Default.GetHashCode(this.value);
    }

    [DebuggerHidden]
    public override string ToString() {
        string format = ResourceStrings.Lookup(-467452674);
        object[] args = new object[1];
        // A null value leaves args[0] null, which string.Format renders as empty.
        args[0] = this.value?.ToString();
        return string.Format(null, format, args);
    }
}

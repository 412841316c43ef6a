using System;

/// <summary>
/// Binding descriptor that passes each item, cast to T, to a supplied callback along with the
/// descriptor itself.
/// </summary>
public sealed class TypedCallback<T> : BindingDescriptor where T : class
{
    private readonly Action<TypedCallback<T>, T> callback;

    public TypedCallback(string name, ILabeledValue[] values, Action<TypedCallback<T>, T> callback)
        : base(typeof(T), name, values)
    {
        this.callback = callback;
    }

    public override void Apply(object item)
    {
        // An item of another type throws InvalidCastException. A null item reaches the callback as
        // null.
        callback(this, (T)item);
    }
}

using System;

/// <summary> A value accessor bound to a target type. </summary>
internal abstract class ValueBinding : ValueAccessorBase
{
    /// <summary>
    /// Stays null until SetTargetType is called.
    /// </summary>
    private Type _targetType;

    protected ValueBinding(int index)
        : base(index)
    {
    }

    public abstract object ReadValue();

    public abstract void WriteValue(object value);

    /// <summary>
    /// Subclasses decide whether two bindings can exchange values.
    /// </summary>
    public abstract bool IsCompatibleWith(ValueBinding other);

    public Type GetTargetType() => _targetType;

    public void SetTargetType(Type targetType)
    {
        _targetType = targetType;
    }
}

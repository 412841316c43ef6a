using System;

/// <summary>
/// A variable a formula of a domain sees (Price, Quantity, InstrumentType, ...): its name, the
/// type of its value, that type's display name and the default value formulas are tested with.
/// </summary>
public abstract class DomainEntryVariable
{
    public abstract string Name { get; }

    public abstract Type ValueType { get; }

    public abstract string TypePrettyPrinted { get; }

    public abstract object BoxedValue { get; }

    public Type GetVariableType()
    {
        return ValueType;
    }

    public override string ToString()
    {
        return Name;
    }
}

using System;

/// <summary>
/// A static method a type must (or, when not required, may) have: its name, return type and
/// parameter types in order.
/// </summary>
public sealed class MethodRequirement
{
    private readonly bool isRequired;
    private readonly string name;
    private readonly Type returnType;
    private readonly Type[] parameterTypes;

    public MethodRequirement(bool isRequired, string name, Type returnType, Type[] parameterTypes)
    {
        this.isRequired = isRequired;
        this.name = name;
        this.returnType = returnType;
        this.parameterTypes = parameterTypes ?? Type.EmptyTypes;
    }

    public bool GetIsRequired() => isRequired;

    public string GetName() => name;

    public Type GetReturnType() => returnType;

    public Type[] GetParameterTypes() => parameterTypes;
}

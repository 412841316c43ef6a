/*
 * Collects the rules a type must meet and checks them in IsAllowed. Rules are static property
 * descriptors, method signatures, and types the candidate must be assignable to. A constructor
 * argument of true also requires the type to pass ReflectionExtensions.IsInstantiable.
 */
using System;

public sealed class TypeMatchRules
{
    private readonly ResultList<MethodRequirement> requiredMethods;
    private readonly ResultList<FieldDescriptor> requiredProperties;
    private readonly ResultList<Type> assignableTypes;
    private readonly bool requireInstantiable;

    public TypeMatchRules(bool autoAssertWellFormed) {
        this.requiredMethods = new ResultList<MethodRequirement>();
        this.requiredProperties = new ResultList<FieldDescriptor>();
        this.assignableTypes = new ResultList<Type>();
        this.requireInstantiable = autoAssertWellFormed;
        return;
    }

    /// <summary>
    /// The isRequired flag is stored in the descriptor for ReflectionExtensions to evaluate.
    /// </summary>
    public void AddNameRule(bool isRequired, string name, Type propertyType) {
        this.requiredProperties.Add(new FieldDescriptor(isRequired, name, propertyType));
        return;
    }

    public void AddSignatureRule(bool isRequired, string name, Type returnType, Type[] parameterTypes) {
        this.requiredMethods.Add(new MethodRequirement(isRequired, name, returnType, parameterTypes));
        return;
    }

    public void AddAssignableType(Type typeToValidate) {
        this.assignableTypes.Add(typeToValidate);
        return;
    }

    /// <summary>
    /// Checks run in order: instantiable, each assignable type, static properties, then static
    /// methods. The first failure returns false, and an empty assignable list passes.
    /// </summary>
    public bool IsAllowed(Type type) {
        if (this.requireInstantiable && !ReflectionExtensions.IsInstantiable(type)) {
            return false;
        }
        foreach (Type assignableType in this.assignableTypes) {
            if (!assignableType.IsAssignableFrom(type)) {
                return false;
            }
        }
        if (ReflectionExtensions.MatchesStaticProperties(type, this.requiredProperties.ToArray())) {
            return ReflectionExtensions.MatchesStaticMethods(type, this.requiredMethods.ToArray());
        }
        return false;
    }
}

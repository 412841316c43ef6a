using System;
using System.Linq;

/// <summary>
/// The rules a data feed plugin type must meet: the static members every feed declares, and at
/// least one of the added rule sets (DataFeedRegistry adds one per feed base type).
/// </summary>
public sealed class FeedTypeRegistry
{
    private readonly TypeMatchRules _commonRules;
    private readonly ResultList<TypeMatchRules> _ruleSets;

    public FeedTypeRegistry()
    {
        // Instantiability is left to the rule sets, which each ask for it themselves.
        _commonRules = new TypeMatchRules(false);
        _ruleSets = new ResultList<TypeMatchRules>();
    }

    /// <summary>
    /// A static property every feed type declares, with its type.
    /// </summary>
    public void RegisterType(bool isRequired, string name, Type propertyType)
    {
        _commonRules.AddNameRule(isRequired, name, propertyType);
    }

    /// <summary>
    /// A static method every feed type declares, e.g. the factory of its settings.
    /// </summary>
    public void RegisterSettingsType(bool isRequired, string name, Type returnType, Type[] parameterTypes)
    {
        _commonRules.AddSignatureRule(isRequired, name, returnType, parameterTypes);
    }

    public void AddRules(TypeMatchRules rules)
    {
        _ruleSets.Add(rules);
    }

    /// <summary>
    /// True when the type meets the common rules and at least one rule set; with no rule set added
    /// no type is registered.
    /// </summary>
    public bool IsRegistered(Type type)
    {
        return _commonRules.IsAllowed(type) && _ruleSets.Any(rules => rules.IsAllowed(type));
    }
}

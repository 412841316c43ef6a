using System.Collections.Generic;

/// <summary>
/// The names a formula sees at one level: the outermost level holds the script's variables (enum
/// types, functions, domain objects, parameter values), an inner level the names of one call or of
/// one evaluation's own values. A name not found here is looked up in the parent.
/// </summary>
internal sealed class FormulaEnvironment
{
    private readonly Dictionary<string, FormulaValue> values = new Dictionary<string, FormulaValue>();

    private readonly FormulaEnvironment parent;

    public FormulaEnvironment(FormulaEnvironment parent)
    {
        this.parent = parent;
    }

    public bool TryGet(string name, out FormulaValue value)
    {
        for (var environment = this; environment != null; environment = environment.parent)
        {
            if (environment.values.TryGetValue(name, out value))
            {
                return true;
            }
        }
        value = null;
        return false;
    }

    /// <summary>
    /// Makes the name at this level, hiding one of the same name further out.
    /// </summary>
    public void Declare(string name, FormulaValue value)
    {
        values[name] = value;
    }

    /// <summary>
    /// Sets the nearest level that has the name; a name no level has is made at this level, so
    /// an assignment never changes the variables the script was given.
    /// </summary>
    public void Assign(string name, FormulaValue value)
    {
        for (var environment = this; environment != null; environment = environment.parent)
        {
            if (environment.values.ContainsKey(name))
            {
                if (environment.parent == null && this != environment)
                {
                    break;
                }
                environment.values[name] = value;
                return;
            }
        }
        values[name] = value;
    }

    public bool Remove(string name)
    {
        return values.Remove(name);
    }
}

using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// An object of the formula language: a bag of named members. Script functions and other
/// callable objects derive from it.
/// </summary>
public class FormulaExpression
{
    private readonly Dictionary<string, FormulaValue> members = new Dictionary<string, FormulaValue>();

    public virtual string GetName()
    {
        return "Object";
    }

    public virtual string GetFunctionName()
    {
        return GetName();
    }

    /// <summary>
    /// A member that was never set reads as undefined.
    /// </summary>
    public virtual FormulaValue ResolveName(string name)
    {
        return members.TryGetValue(name, out var value) ? value : FormulaValue.Undefined;
    }

    public virtual FormulaValue ResolveIndex(uint index)
    {
        return ResolveName(index.ToString(CultureInfo.InvariantCulture));
    }

    public virtual void SetMember(string name, FormulaValue value)
    {
        members[name] = value;
    }

    public override string ToString()
    {
        return "[object " + GetName() + "]";
    }
}

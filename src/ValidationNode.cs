using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Tree of validation errors, where each node keeps its own errors plus child nodes keyed by
/// string.
/// </summary>
public sealed class ValidationNode
{
    private readonly string name;
    private readonly ResultList<ErrorResult> errors;
    private Dictionary<string, ValidationNode> children;

    public ValidationNode()
    {
        this.errors = new ResultList<ErrorResult>();
        this.children = new Dictionary<string, ValidationNode>();
    }

    public string Name => this.name;

    public IReadOnlyList<ErrorResult> Errors => this.errors;

    public IReadOnlyDictionary<string, ValidationNode> GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Recursive total, so a node with no errors of its own can still count those of its
    /// descendants.
    /// </summary>
    public int CountAllErrors()
    {
        return this.Errors.Count + this.GetChildren().Values.Sum(child => child.CountAllErrors());
    }

    /// <summary>
    /// Stops at the first error found instead of counting the whole tree.
    /// </summary>
    public bool HasAnyErrors()
    {
        if (this.Errors.Any())
        {
            return true;
        }

        return this.GetChildren().Values.Any(child => child.HasAnyErrors());
    }

    /// <summary>
    /// Writes this node's name and errors, then each child indented two more steps than its parent.
    /// </summary>
    public void AppendTo(StringBuilder builder, uint indent)
    {
        builder.AppendFormat(ResourceStrings.Lookup(-467536400), this.Name);
        builder.AppendLine();

        foreach (var error in this.Errors)
        {
            builder.AppendLine(StringExtensions.IndentLines(
                string.Format(ResourceStrings.Lookup(-467658225), error), indent + 2u));
        }

        // Child order follows the dictionary's enumeration, which is not guaranteed to match
        // insertion.
        foreach (var child in this.GetChildren().Values)
        {
            builder.AppendLine();
            child.AppendTo(builder, indent + 2u);
        }
    }
}

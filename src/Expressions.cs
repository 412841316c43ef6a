/*
 * Defines expression node types as classes with public fields, all rooted at ExpressionLeaf and
 * its Text, plus parser state and a cached method lookup entry. Nodes link to each other only
 * through these fields, so building a tree means assigning them.
 */
using System.Collections.Generic;
using System.Reflection;

public class ExpressionLeaf : ComponentBase
{
    public string Text;
}

internal sealed class ExpressionList : ExpressionLeaf
{
    public IReadOnlyList<ExpressionLeaf> Children;
}

internal sealed class ValueExpression : ExpressionLeaf
{
    public FieldExpression Operand;
}

internal sealed class ExpressionPair : FieldExpression
{
    public FieldExpression First;
    public FieldExpression Second;
    public bool IsNegated;
}

public sealed class OptionItem : FieldExpression
{
    public NamedItem Left;
    public FieldExpression Right;
}

internal sealed class ConditionalExpression : ExpressionLeaf
{
    /// <summary>
    /// The condition is a FieldExpression, while both branches are general ExpressionLeaf nodes.
    /// </summary>
    public FieldExpression Condition;
    public ExpressionLeaf WhenTrue;
    public ExpressionLeaf WhenFalse;
}

internal sealed class UnaryExpression2 : ExpressionLeaf
{
    public NamedItem Operand;
    public ExpressionLeaf Inner;
}

internal sealed class RangeExpression : ExpressionLeaf
{
    public ComponentBase Prefix;
    public FieldExpression Start;
    public FieldExpression End;
    public ExpressionLeaf Suffix;
}

internal interface IExpressionSource2 : ISelectionHolder, ICcjCollectionHolder
{
    NamedItem GetTerm();
    IReadOnlyList<NamedItem> GetTerms();
    ExpressionLeaf GetExpression();
    bool HasExpression();
}

internal delegate ConvertedValue ValueConverter3( object value, EvaluationContext context );

/// <summary>
/// As a struct holding a HashSet and a Stack, any copy still shares the same Names set and Indents
/// stack with the original.
/// </summary>
internal struct ParserState
{
    public int Depth;
    public bool IsInString;
    public HashSet<string> Names;
    public bool HasValue;
    public bool IsOptional;
    public bool IsClosed;
    public Stack<int> Indents;
}

internal sealed class MethodCacheEntry
{
    public MethodDescriptor Method;
    public ParameterInfo[] Parameters;
    public bool IsValid;
}

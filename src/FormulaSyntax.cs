using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The tree FormulaParser builds. Statements run and expressions evaluate against a
/// FormulaEnvironment; an error at run time raises FormulaRuntimeException with the row and column
/// of the node that failed.
/// </summary>
internal abstract class FormulaSyntaxNode
{
    public int Row;

    public int Column;

    protected FormulaRuntimeException Fail(string message)
    {
        return new FormulaRuntimeException(message, Row, Column);
    }
}

internal enum FormulaCompletionType
{
    Normal,
    Return,
    Break,
    Continue
}

internal struct FormulaCompletion
{
    public FormulaCompletionType Type;

    /// <summary>
    /// The value of the last expression statement run, or the returned value; null when none.
    /// </summary>
    public FormulaValue Value;

    public FormulaCompletion(FormulaCompletionType type, FormulaValue value)
    {
        Type = type;
        Value = value;
    }
}

internal abstract class FormulaStatement : FormulaSyntaxNode
{
    public abstract FormulaCompletion Execute(FormulaEnvironment environment);

    /// <summary>
    /// Function declarations are made before any statement of their body runs, so a function can
    /// be called above the place where it is written (an include's functions included).
    /// </summary>
    public static void Hoist(IEnumerable<FormulaStatement> statements, FormulaEnvironment environment)
    {
        foreach (var declaration in statements.OfType<FormulaFunctionDeclaration>())
        {
            environment.Declare(declaration.Name, new FormulaScriptFunction(declaration.Function, environment));
        }
    }

    /// <summary>
    /// Runs statements in order; the completion value is that of the last statement that had one.
    /// </summary>
    public static FormulaCompletion ExecuteList(IReadOnlyList<FormulaStatement> statements, FormulaEnvironment environment)
    {
        FormulaValue last = null;
        foreach (var statement in statements)
        {
            var completion = statement.Execute(environment);
            if (completion.Value != null)
            {
                last = completion.Value;
            }
            if (completion.Type != FormulaCompletionType.Normal)
            {
                return new FormulaCompletion(completion.Type, completion.Value ?? (completion.Type == FormulaCompletionType.Return ? FormulaValue.Undefined : last));
            }
        }
        return new FormulaCompletion(FormulaCompletionType.Normal, last);
    }
}

internal sealed class FormulaProgram
{
    public readonly IReadOnlyList<FormulaStatement> Body;

    public FormulaProgram(IReadOnlyList<FormulaStatement> body)
    {
        Body = body;
    }

    /// <summary>
    /// The value of a program is the value it returns, or else the value of the last expression
    /// statement it ran; undefined when there is none.
    /// </summary>
    public FormulaValue Run(FormulaEnvironment environment)
    {
        FormulaStatement.Hoist(Body, environment);
        var completion = FormulaStatement.ExecuteList(Body, environment);
        if (completion.Type == FormulaCompletionType.Break || completion.Type == FormulaCompletionType.Continue)
        {
            throw new FormulaRuntimeException("'break' or 'continue' outside of a loop", 0, 0);
        }
        return completion.Value ?? FormulaValue.Undefined;
    }
}

internal sealed class FormulaBlock : FormulaStatement
{
    public readonly IReadOnlyList<FormulaStatement> Body;

    public FormulaBlock(IReadOnlyList<FormulaStatement> body)
    {
        Body = body;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        return ExecuteList(Body, environment);
    }
}

internal sealed class FormulaExpressionStatement : FormulaStatement
{
    public readonly FormulaNodeExpression Expression;

    public FormulaExpressionStatement(FormulaNodeExpression expression)
    {
        Expression = expression;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        return new FormulaCompletion(FormulaCompletionType.Normal, Expression.Evaluate(environment));
    }
}

internal sealed class FormulaDeclaration : FormulaStatement
{
    public readonly IReadOnlyList<string> Names;

    public readonly IReadOnlyList<FormulaNodeExpression> Values;

    public FormulaDeclaration(IReadOnlyList<string> names, IReadOnlyList<FormulaNodeExpression> values)
    {
        Names = names;
        Values = values;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        for (int i = 0; i < Names.Count; i++)
        {
            environment.Declare(Names[i], Values[i] == null ? FormulaValue.Undefined : Values[i].Evaluate(environment));
        }
        return new FormulaCompletion(FormulaCompletionType.Normal, null);
    }
}

internal sealed class FormulaFunctionDeclaration : FormulaStatement
{
    public readonly string Name;

    public readonly FormulaFunctionBody Function;

    public FormulaFunctionDeclaration(string name, FormulaFunctionBody function)
    {
        Name = name;
        Function = function;
    }

    /// <summary>
    /// Nothing to do here: the declaration was made when its block was entered.
    /// </summary>
    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        return new FormulaCompletion(FormulaCompletionType.Normal, null);
    }
}

internal sealed class FormulaIf : FormulaStatement
{
    public readonly FormulaNodeExpression Condition;

    public readonly FormulaStatement WhenTrue;

    public readonly FormulaStatement WhenFalse;

    public FormulaIf(FormulaNodeExpression condition, FormulaStatement whenTrue, FormulaStatement whenFalse)
    {
        Condition = condition;
        WhenTrue = whenTrue;
        WhenFalse = whenFalse;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        if (Condition.Evaluate(environment).IsTrue())
        {
            return WhenTrue.Execute(environment);
        }
        return WhenFalse == null ? new FormulaCompletion(FormulaCompletionType.Normal, null) : WhenFalse.Execute(environment);
    }
}

internal sealed class FormulaLoop : FormulaStatement
{
    /// <summary>
    /// A loop that runs this many times is taken for one that never ends.
    /// </summary>
    public const int MaximumIterations = 10000000;

    public readonly FormulaStatement Init;

    public readonly FormulaNodeExpression Condition;

    public readonly FormulaNodeExpression Update;

    public readonly FormulaStatement Body;

    public FormulaLoop(FormulaStatement init, FormulaNodeExpression condition, FormulaNodeExpression update, FormulaStatement body)
    {
        Init = init;
        Condition = condition;
        Update = update;
        Body = body;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        Init?.Execute(environment);
        FormulaValue last = null;
        for (int count = 0; Condition == null || Condition.Evaluate(environment).IsTrue(); count++)
        {
            if (count == MaximumIterations)
            {
                throw Fail("The loop does not end");
            }
            var completion = Body.Execute(environment);
            if (completion.Value != null)
            {
                last = completion.Value;
            }
            if (completion.Type == FormulaCompletionType.Return)
            {
                return completion;
            }
            if (completion.Type == FormulaCompletionType.Break)
            {
                break;
            }
            Update?.Evaluate(environment);
        }
        return new FormulaCompletion(FormulaCompletionType.Normal, last);
    }
}

internal sealed class FormulaJump : FormulaStatement
{
    public readonly FormulaCompletionType Type;

    public readonly FormulaNodeExpression Value;

    public FormulaJump(FormulaCompletionType type, FormulaNodeExpression value)
    {
        Type = type;
        Value = value;
    }

    public override FormulaCompletion Execute(FormulaEnvironment environment)
    {
        var value = Value == null ? (Type == FormulaCompletionType.Return ? FormulaValue.Undefined : null) : Value.Evaluate(environment);
        return new FormulaCompletion(Type, value);
    }
}

internal abstract class FormulaNodeExpression : FormulaSyntaxNode
{
    public abstract FormulaValue Evaluate(FormulaEnvironment environment);
}

internal sealed class FormulaLiteral : FormulaNodeExpression
{
    public readonly FormulaValue Value;

    public FormulaLiteral(FormulaValue value)
    {
        Value = value;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        return Value;
    }
}

internal sealed class FormulaArrayLiteral : FormulaNodeExpression
{
    public readonly IReadOnlyList<FormulaNodeExpression> Items;

    public FormulaArrayLiteral(IReadOnlyList<FormulaNodeExpression> items)
    {
        Items = items;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        return FormulaValue.FromObject(Items.Select(item => item.Evaluate(environment)).ToList());
    }
}

internal sealed class FormulaFunctionLiteral : FormulaNodeExpression
{
    public readonly FormulaFunctionBody Function;

    public FormulaFunctionLiteral(FormulaFunctionBody function)
    {
        Function = function;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        return new FormulaScriptFunction(Function, environment);
    }
}

internal sealed class FormulaIdentifier : FormulaNodeExpression
{
    public readonly string Name;

    public FormulaIdentifier(string name)
    {
        Name = name;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        if (!environment.TryGet(Name, out var value))
        {
            throw Fail(Name + " is not defined");
        }
        return value;
    }
}

internal sealed class FormulaMember : FormulaNodeExpression
{
    public readonly FormulaNodeExpression Target;

    public readonly FormulaNodeExpression Key;

    /// <summary>
    /// The name after a dot; null for an index in brackets.
    /// </summary>
    public readonly string Name;

    public FormulaMember(FormulaNodeExpression target, FormulaNodeExpression key, string name)
    {
        Target = target;
        Key = key;
        Name = name;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        var target = Target.Evaluate(environment);
        var key = Key.Evaluate(environment);
        if (target.IsNull())
        {
            throw Fail("Cannot read member '" + key + "' of " + target);
        }
        try
        {
            return FormulaInterop.GetMember(target, key);
        }
        catch (FormulaRuntimeException)
        {
            throw;
        }
        catch (Exception exception)
        {
            throw new FormulaRuntimeException(exception.Message, Row, Column, exception);
        }
    }

    public void Assign(FormulaEnvironment environment, FormulaValue value)
    {
        var target = Target.Evaluate(environment);
        var key = Key.Evaluate(environment);
        if (target.IsNull())
        {
            throw Fail("Cannot set member '" + key + "' of " + target);
        }
        FormulaInterop.SetMember(target, key, value);
    }
}

internal sealed class FormulaCall : FormulaNodeExpression
{
    public readonly FormulaNodeExpression Callee;

    public readonly IReadOnlyList<FormulaNodeExpression> Arguments;

    public FormulaCall(FormulaNodeExpression callee, IReadOnlyList<FormulaNodeExpression> arguments)
    {
        Callee = callee;
        Arguments = arguments;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        FormulaValue function;
        FormulaValue target = FormulaValue.Undefined;
        string name;
        if (Callee is FormulaIdentifier identifier)
        {
            name = identifier.Name;
            if (!environment.TryGet(name, out function))
            {
                throw Fail("Unknown function '" + name + "'");
            }
        }
        else if (Callee is FormulaMember member)
        {
            target = member.Target.Evaluate(environment);
            var key = member.Key.Evaluate(environment);
            name = key.ToString();
            if (target.IsNull())
            {
                throw Fail("Cannot call '" + name + "' of " + target);
            }
            function = FormulaInterop.GetMember(target, key);
        }
        else
        {
            name = "expression";
            function = Callee.Evaluate(environment);
        }
        var arguments = new FormulaValue[Arguments.Count];
        for (int i = 0; i < arguments.Length; i++)
        {
            arguments[i] = Arguments[i].Evaluate(environment);
        }
        try
        {
            return FormulaInterop.Invoke(function, target, arguments, name);
        }
        catch (FormulaRuntimeException exception) when (exception.Row == 0)
        {
            throw new FormulaRuntimeException(exception.Message, Row, Column, exception.InnerException);
        }
    }
}

internal sealed class FormulaUnary : FormulaNodeExpression
{
    public readonly string Operator;

    public readonly FormulaNodeExpression Operand;

    public FormulaUnary(string op, FormulaNodeExpression operand)
    {
        Operator = op;
        Operand = operand;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        if (Operator == "typeof" && Operand is FormulaIdentifier identifier && !environment.TryGet(identifier.Name, out _))
        {
            return "undefined";
        }
        var value = Operand.Evaluate(environment);
        switch (Operator)
        {
            case "!":
                return !value.IsTrue();
            case "-":
                if (value.IsDecimal())
                {
                    return -value.GetDecimal();
                }
                return -value.ToNumber();
            case "+":
                return value.IsDecimal() ? value : (FormulaValue)value.ToNumber();
            default:
                return FormulaInterop.TypeOf(value);
        }
    }
}

internal sealed class FormulaBinary : FormulaNodeExpression
{
    public readonly string Operator;

    public readonly FormulaNodeExpression Left;

    public readonly FormulaNodeExpression Right;

    public FormulaBinary(string op, FormulaNodeExpression left, FormulaNodeExpression right)
    {
        Operator = op;
        Left = left;
        Right = right;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        var left = Left.Evaluate(environment);
        // The right side of && and || runs only when the left side does not decide the result.
        if (Operator == "&&")
        {
            return left.IsTrue() ? Right.Evaluate(environment) : left;
        }
        if (Operator == "||")
        {
            return left.IsTrue() ? left : Right.Evaluate(environment);
        }
        var right = Right.Evaluate(environment);
        try
        {
            return FormulaInterop.Operate(Operator, left, right);
        }
        catch (FormulaRuntimeException exception) when (exception.Row == 0)
        {
            throw Fail(exception.Message);
        }
    }
}

internal sealed class FormulaConditional : FormulaNodeExpression
{
    public readonly FormulaNodeExpression Condition;

    public readonly FormulaNodeExpression WhenTrue;

    public readonly FormulaNodeExpression WhenFalse;

    public FormulaConditional(FormulaNodeExpression condition, FormulaNodeExpression whenTrue, FormulaNodeExpression whenFalse)
    {
        Condition = condition;
        WhenTrue = whenTrue;
        WhenFalse = whenFalse;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        return Condition.Evaluate(environment).IsTrue() ? WhenTrue.Evaluate(environment) : WhenFalse.Evaluate(environment);
    }
}

internal sealed class FormulaAssignment : FormulaNodeExpression
{
    public readonly FormulaNodeExpression Target;

    /// <summary>
    /// The operator of a compound assignment (+ for +=); null for a plain '='.
    /// </summary>
    public readonly string Operator;

    public readonly FormulaNodeExpression Value;

    public FormulaAssignment(FormulaNodeExpression target, string op, FormulaNodeExpression value)
    {
        Target = target;
        Operator = op;
        Value = value;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        var value = Value.Evaluate(environment);
        if (Operator != null)
        {
            value = FormulaInterop.Operate(Operator, Target.Evaluate(environment), value);
        }
        Store(Target, environment, value);
        return value;
    }

    public static void Store(FormulaNodeExpression target, FormulaEnvironment environment, FormulaValue value)
    {
        if (target is FormulaIdentifier identifier)
        {
            environment.Assign(identifier.Name, value);
        }
        else
        {
            ((FormulaMember)target).Assign(environment, value);
        }
    }
}

internal sealed class FormulaUpdate : FormulaNodeExpression
{
    public readonly FormulaNodeExpression Target;

    public readonly int Step;

    public readonly bool IsPrefix;

    public FormulaUpdate(FormulaNodeExpression target, int step, bool isPrefix)
    {
        Target = target;
        Step = step;
        IsPrefix = isPrefix;
    }

    public override FormulaValue Evaluate(FormulaEnvironment environment)
    {
        var old = Target.Evaluate(environment);
        var value = FormulaInterop.Operate("+", old.IsNumber() ? old : (FormulaValue)old.ToNumber(), Step);
        FormulaAssignment.Store(Target, environment, value);
        return IsPrefix ? value : old;
    }
}

internal sealed class FormulaFunctionBody
{
    public readonly string Name;

    public readonly IReadOnlyList<string> Parameters;

    public readonly IReadOnlyList<FormulaStatement> Body;

    public FormulaFunctionBody(string name, IReadOnlyList<string> parameters, IReadOnlyList<FormulaStatement> body)
    {
        Name = name;
        Parameters = parameters;
        Body = body;
    }
}

/// <summary>
/// A function written in a formula or an include. It sees the names of the place where it was
/// written; a parameter with no argument is undefined.
/// </summary>
internal sealed class FormulaScriptFunction : FormulaExpression, IFunctionInvoker
{
    /// <summary>
    /// Calls nested deeper than this are taken for a recursion that never ends.
    /// </summary>
    public const int MaximumDepth = 200;

    [ThreadStatic]
    private static int depth;

    private readonly FormulaFunctionBody function;

    private readonly FormulaEnvironment closure;

    public FormulaScriptFunction(FormulaFunctionBody function, FormulaEnvironment closure)
    {
        this.function = function;
        this.closure = closure;
    }

    public override string GetName()
    {
        return "Function";
    }

    public override string GetFunctionName()
    {
        return function.Name;
    }

    public FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        if (depth >= MaximumDepth)
        {
            throw new FormulaRuntimeException("Too much recursion in '" + function.Name + "'", 0, 0);
        }
        var environment = new FormulaEnvironment(closure);
        for (int i = 0; i < function.Parameters.Count; i++)
        {
            environment.Declare(function.Parameters[i], i < arguments.Length ? arguments[i] : FormulaValue.Undefined);
        }
        depth++;
        try
        {
            FormulaStatement.Hoist(function.Body, environment);
            var completion = FormulaStatement.ExecuteList(function.Body, environment);
            return completion.Type == FormulaCompletionType.Return ? completion.Value : FormulaValue.Undefined;
        }
        finally
        {
            depth--;
        }
    }

    public override string ToString()
    {
        return "function " + function.Name + "(" + string.Join(", ", function.Parameters) + ")";
    }
}

/// <summary>
/// A failure while a formula runs: an unknown name or function, a member that does not exist, a
/// value of the wrong kind, or an exception thrown by a function the formula called.
/// </summary>
public sealed class FormulaRuntimeException : Exception
{
    public int Row { get; }

    public int Column { get; }

    public FormulaRuntimeException(string message, int row, int column, Exception inner = null)
        : base(row > 0 ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "Line {0}, column {1}: {2}", row, column, message) : message, inner)
    {
        Row = row;
        Column = column;
        Detail = message;
    }

    /// <summary>
    /// The message without the position.
    /// </summary>
    public string Detail { get; }
}

using System.Linq;

/// <summary>
/// The runtime's Function constructor: its arguments are the parameter names and, last, the body,
/// which the formula parser makes into a script function. It holds the function prototype
/// (ArrayFunction) and the function that throws the type error (UnimplementedFunction).
/// </summary>
internal sealed class FunctionConstructor : FunctionBase, IExpressionCombiner
{
    private ArrayFunction prototypeObject;

    private FunctionBase throwTypeError;

    private FunctionConstructor(Context context)
        : base(context, null, null, false)
    {
    }

    public static FunctionConstructor Create(Context context)
    {
        var constructor = new FunctionConstructor(context);
        constructor.prototypeObject = ArrayFunction.Create(context);
        constructor.SetPrototype(constructor.prototypeObject);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440394), 1, false, false, false);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440455), constructor.prototypeObject, false, false, false);
        return constructor;
    }

    public FormulaExpression GetPrototypeObject() => prototypeObject;

    public FormulaExpression GetPrototype() => prototypeObject;

    public FunctionBase GetThrowTypeError() => throwTypeError;

    public FunctionBase GetThrower() => throwTypeError;

    public void SetThrowTypeError(FunctionBase function)
    {
        throwTypeError = function;
    }

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return Create(arguments);
    }

    /// <summary>
    /// A body that does not parse throws the type error with the parser's message.
    /// </summary>
    public FormulaExpression Create(FormulaValue[] arguments)
    {
        var parameters = string.Join(",", arguments.Take(arguments.Length - 1).Select(FormulaTypeConversion.ToText));
        var body = arguments.Length == 0 ? string.Empty : FormulaTypeConversion.ToText(arguments[arguments.Length - 1]);
        var result = new FormulaScript("(function (" + parameters + ") {\n" + body + "\n})").Evaluate();
        if (result.ResultType != Views.ResultKind.Value)
        {
            throw new ErrorDetailException(GetContext().GetTypeError(), result.Error.Exception.Message);
        }
        return result.Value.AsExtended();
    }
}

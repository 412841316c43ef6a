/// <summary>
/// The runtime's Number constructor: called it converts its argument to a double number (0 with
/// none), constructed it wraps that number in a number object (DoubleOps) whose prototype is the
/// NumberPrototype.
/// </summary>
internal sealed class NumberConstructor : FunctionBase, IExpressionCombiner
{
    private NumberPrototype prototypeObject;

    private NumberConstructor(Context context)
        : base(context, null, null, false)
    {
    }

    public static NumberConstructor Create(Context context)
    {
        var constructor = new NumberConstructor(context);
        constructor.SetExtensible(true);
        constructor.SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        constructor.prototypeObject = NumberPrototype.Create(context, constructor);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440394), 1, false, false, false);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440455), constructor.prototypeObject, false, false, false);
        return constructor;
    }

    public NumberPrototype GetPrototypeObject() => prototypeObject;

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return arguments.Length == 0 ? 0d : FormulaTypeConversion.ToDouble(arguments[0]);
    }

    public FormulaExpression Create(FormulaValue[] arguments)
    {
        return Construct(arguments.Length == 0 ? 0d : FormulaTypeConversion.ToDouble(arguments[0]));
    }

    public DoubleOps Construct(double value)
    {
        var number = new DoubleOps(GetContext());
        number.SetPrototype(prototypeObject);
        number.SetPrimitiveValue(value);
        number.SetExtensible(true);
        return number;
    }
}

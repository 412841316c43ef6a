using System;

/// <summary>
/// A built-in function of the runtime made from a .NET delegate that takes the this value and the
/// arguments; the length it reports is the number of arguments it expects.
/// </summary>
internal sealed class DelegateFunction : FunctionBase
{
    private readonly Func<FormulaValue, FormulaValue[], FormulaValue> function;

    public DelegateFunction(Context context, Func<FormulaValue, FormulaValue[], FormulaValue> function, int length = 0)
        : base(context, null, context.Category, false)
    {
        this.function = function;
        SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        FastAddProperty(ResourceStrings.Lookup(-467440394), length, false, false, false);
    }

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return function(target, arguments);
    }
}

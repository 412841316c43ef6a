/*
 * A script object that exposes JSON parsing and stringifying as two functions backed by delegates.
 * Create makes the object extensible and gives it the context's object prototype.
 * RegisterFunctions then attaches Parse and Stringify under their property names. Parse converts
 * its first argument to text and passes it to a JsonParser bound to the same context. Stringify
 * passes up to three arguments to a JsonStringifier, with one early return.
 */
using System;

internal sealed partial class ExpressionFunction : FormulaExpression
{
    public override string GetFunctionName()
    {
        return ResourceStrings.Lookup(-467444831);
    }

    public static ExpressionFunction Create(Context context)
    {
        ExpressionFunction function = new ExpressionFunction(context);
        // Extensibility and the prototype are set before the object is returned, so callers always
        // receive it fully set up.
        function.SetExtensible(true);
        function.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        return function;
    }

    public void RegisterFunctions()
    {
        this.FastAddProperty(".ýű…đ()", new DelegateFunction(this.GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(this.Parse), 2), true, false, true);
        this.FastAddProperty(".Ą硺ň()", new DelegateFunction(this.GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(this.Stringify), 3), true, false, true);
    }

    public FormulaValue Parse(FormulaValue self, FormulaValue[] arguments)
    {
        JsonParser evaluator = new JsonParser(this.GetContext());
        // Only the first argument is read; any further arguments are ignored.
        return evaluator.Parse(FormulaTypeConversion.ToText(FormulaArguments.GetItem(arguments, 0)));
    }

    public FormulaValue Stringify(FormulaValue self, FormulaValue[] arguments)
    {
        FormulaValue left = FormulaArguments.GetItem(arguments, 0);
        FormulaValue right = FormulaArguments.GetItem(arguments, 1);
        FormulaValue third = FormulaArguments.GetItem(arguments, 2);
        JsonStringifier evaluator = new JsonStringifier(this.GetContext());
        // Both tests compare references, so the early return happens only when the first two
        // arguments are that exact shared DefaultSortOrder instance. In every other case the
        // stringifier runs.
        if (ReferenceEquals(left, StoreDefaults.DefaultSortOrder))
        {
            if (ReferenceEquals(right, StoreDefaults.DefaultSortOrder))
            {
                return StoreDefaults.DefaultSortOrder;
            }
        }

        return evaluator.Stringify(left, right, third);
    }
}

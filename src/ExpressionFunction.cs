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
        function.pkw(true);
        function.pky(context.kzn().kkg());
        return function;
    }

    public void RegisterFunctions()
    {
        // The final number is the argument count passed in: 2 here and 3 for the next entry.
        this.ply(".ýű…đ()", new DelegateFunction(this.pku(), new Func<FormulaValue, FormulaValue[], FormulaValue>(this.EvaluateFirst), 2), true, false, true);
        this.ply(".Ą硺ň()", new DelegateFunction(this.pku(), new Func<FormulaValue, FormulaValue[], FormulaValue>(this.EvaluateConditional), 3), true, false, true);
    }

    public FormulaValue EvaluateFirst(FormulaValue self, FormulaValue[] arguments)
    {
        bcz evaluator = new bcz(this.pku());
        // Only the first argument is used; the second is never read.
        return evaluator.oyi(FormulaTypeConversion.zkh(FormulaArguments.fdc(arguments, 0)));
    }

    public FormulaValue EvaluateConditional(FormulaValue self, FormulaValue[] arguments)
    {
        FormulaValue left = FormulaArguments.fdc(arguments, 0);
        FormulaValue right = FormulaArguments.fdc(arguments, 1);
        FormulaValue third = FormulaArguments.fdc(arguments, 2);
        cxi evaluator = new cxi(this.pku());
        // Both checks use reference equality, so only the shared StoreDefaults instance counts,
        // not an equal copy.
        if (ReferenceEquals(left, StoreDefaults.DefaultSortOrder))
        {
            if (ReferenceEquals(right, StoreDefaults.DefaultSortOrder))
            {
                // When both of the first two arguments are that shared default, it is returned
                // without evaluating anything.
                return StoreDefaults.DefaultSortOrder;
            }
        }

        return evaluator.vqi(left, right, third);
    }
}

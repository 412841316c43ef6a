// The constructors of the runtime's built-ins whose other parts stand in their own files.

internal sealed partial class ConcatenateFunction
{
    private ConcatenateFunction(Context context)
        : base(context, null, context.Category, false)
    {
    }

    public FormulaExpression Construct(FormulaValue value) => CreateNode(value);
}

internal sealed partial class DataFeedNode
{
    private DataFeedNode(Context context)
        : base(context, null, context.Category, false)
    {
    }
}

internal sealed partial class ValueFunction
{
    private ValueFunction(Context context)
        : base(context, null, context.Category, false)
    {
    }

    public FormulaExpression Construct(decimal value) => BuildNode(value);
}

internal sealed partial class DateFunctions
{
    private DateFunctions(Context context)
        : base(context, null, context.Category, false)
    {
    }
}

internal sealed partial class ExpressionFunction
{
    private ExpressionFunction(Context context)
        : base(context)
    {
    }
}

internal sealed partial class FormulaFunctions
{
    private FormulaFunctions(Context context)
        : base(context)
    {
    }
}

internal sealed partial class BooleanPrototype
{
    private BooleanPrototype(Context context)
        : base(context)
    {
    }
}

internal sealed partial class NumberPrototype
{
    private NumberPrototype(Context context)
        : base(context)
    {
    }
}

internal sealed partial class ReportBuilder
{
    private ReportBuilder(Context context, string name)
        : base(context, name)
    {
    }
}

/// <summary>
/// A property of the runtime read and written through .NET delegates: its getter and setter are
/// runtime functions (TransformFunction, SetterFunction) made from them.
/// </summary>
internal sealed class AccessorAttributeSet : AttributeSet
{
    public AccessorAttributeSet(Context context, System.Func<FormulaValue, FormulaValue> getter, System.Action<FormulaValue, FormulaValue> setter)
        : base(new TransformFunction(context, getter), new SetterFunction(context, setter))
    {
    }
}

/// <summary>
/// The texts of numbers that need no digit work: whole numbers that fit an int (NumberToPlainString).
/// </summary>
internal static class NumberText
{
    public static string WholeNumberText(double value)
    {
        return value == System.Math.Floor(value) && value <= int.MaxValue ? ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture) : null;
    }
}

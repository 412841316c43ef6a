/// <summary>
/// A formula function with one parameter and no extensibility, whose Invoke always throws an
/// ErrorDetailException carrying its context's type error.
/// </summary>
internal sealed class UnimplementedFunction : FunctionBase
{
    public UnimplementedFunction(Context context)
        : base(context, new string[0], context.Category, false)
    {
        SetExtensible(false);
        AddParameter(ResourceStrings.GetMessage(-467440394),
            new AttributeSet((FormulaValue)0, false, false, false), false);
    }

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] args)
    {
        throw new ErrorDetailException(GetContext().GetTypeError());
    }
}

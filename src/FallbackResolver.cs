/// <summary>
/// Formula function that ignores its value and arguments and always returns
/// StoreDefaults.DefaultSortOrder.
/// </summary>
internal sealed class FallbackResolver : FunctionBase
{
  public FallbackResolver(Context context) : base(context, null, null, false)
  {
  }

  public override FormulaValue Invoke(FormulaValue value, FormulaValue[] arguments)
  {
    return StoreDefaults.DefaultSortOrder;
  }
}

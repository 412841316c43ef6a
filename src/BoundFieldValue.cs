/// <summary>
/// Exposes one field of whichever object NotifyChanged last supplied, reading through the accessor
/// and converting values to the field's type before writing; it is included only when the accessor
/// is writable.
/// </summary>
internal sealed class BoundFieldValue : AttributeSet, IChangeNotifier
{
    private readonly Context context;
    private readonly FieldAccessor accessor;
    private object target;

    public BoundFieldValue(Context context, FieldAccessor accessor)
    {
        this.context = context;
        this.accessor = accessor;
        SetIsIncluded(accessor.IsWritable());
    }

    public override FormulaValue Value
    {
        get
        {
            return accessor.GetValue(context, target);
        }
        set
        {
            object converted = ConvertAmount(context, value, accessor.FieldType);
            accessor.SetValue(context, target, converted);
        }
    }

    public void NotifyChanged(object target)
    {
        this.target = target;
    }
}

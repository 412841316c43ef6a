/// <summary>
/// Attribute whose value is read from and written to a bound source object.
/// </summary>
internal sealed class BoundPropertyValue : AttributeSet, IChangeNotifier
{
    private readonly Context m_context;
    private readonly PropertyAccessor m_binding;
    private object m_source;

    public BoundPropertyValue(Context context, PropertyAccessor binding)
    {
        m_context = context;
        m_binding = binding;
        // The attribute is included only when the bound property can be written.
        SetIsIncluded(binding.IsWritable());
    }

    public override FormulaValue Value
    {
        // Reads from the source last passed to NotifyChanged; until that call the source is null.
        get { return m_binding.GetValue(m_context, m_source); }
        set
        {
            // The formula value is converted to the property's declared type before it is written
            // to the current source.
            object amount = AttributeSet.ConvertAmount(m_context, value, m_binding.PropertyType);
            m_binding.SetValue(m_context, m_source, amount);
        }
    }

    public void NotifyChanged(object source)
    {
        // Only retargets the source; no notification is raised here.
        m_source = source;
    }
}

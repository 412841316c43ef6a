/// <summary>
/// Holds a repository, either passed in or built as a WeakTargetHolder around a given target,
/// together with a CacheState that starts at its default value and can be replaced at any time
/// through SetBinding.
/// </summary>
public sealed class DataSourceHolder
{
    private readonly IRepository<object> source;
    private CacheState binding;

    public DataSourceHolder(IRepository<object> source)
    {
        this.source = source;
    }

    public DataSourceHolder(object target)
    {
        source = new WeakTargetHolder<object>(target);
    }

    public IRepository<object> GetSource()
    {
        return source;
    }

    public CacheState GetBinding()
    {
        return binding;
    }

    public void SetBinding(CacheState binding)
    {
        this.binding = binding;
    }
}

/// <summary>
/// A level of names of the runtime: the store that holds its names and the level around it (null
/// for the global level).
/// </summary>
internal sealed class ExecutionScope
{
    private readonly SettingsStoreBase store;

    private readonly ExecutionScope outer;

    public ExecutionScope(SettingsStoreBase store, ExecutionScope outer)
    {
        this.store = store;
        this.outer = outer;
    }

    public SettingsStoreBase GetStore() => store;

    public ExecutionScope GetOuter() => outer;

    /// <summary>
    /// The type error of the runtime this level belongs to.
    /// </summary>
    public DataFeedNode Describe()
    {
        return store.GetContext().GetTypeError();
    }
}

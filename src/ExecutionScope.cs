/// <summary>
/// A level of names of the runtime: the store that holds its names (the global level's store holds
/// the global object's properties).
/// </summary>
internal sealed class ExecutionScope
{
    private readonly SettingsStoreBase store;

    public ExecutionScope(SettingsStoreBase store)
    {
        this.store = store;
    }

    /// <summary>
    /// The type error of the runtime this level belongs to.
    /// </summary>
    public DataFeedNode Describe()
    {
        return store.GetContext().GetTypeError();
    }
}

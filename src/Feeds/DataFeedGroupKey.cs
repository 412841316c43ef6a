/// <summary>
/// Identifies a group of data feeds (the feeds of one market, data type and update mode) in the
/// feed pool, the scheduler and the group infos. Two keys are the same group when their numbers
/// match.
/// </summary>
public sealed class DataFeedGroupKey : KeyedEntity
{
    public DataFeedGroupKey(long key)
        : base(key)
    {
    }

    /// <summary>
    /// Reads the key back from the data of a feed message: either the key itself or its number.
    /// </summary>
    public DataFeedGroupKey(object data)
        : base(data is KeyedEntity entity ? entity.Key : System.Convert.ToInt64(data))
    {
    }

    public override string ToString() => Key.ToString();
}

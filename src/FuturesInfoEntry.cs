/// <summary>
/// Data-source entry holding a copy of the futures info made once at construction; FuturesInfoCopy
/// and GetFuturesInfo both return that one stored copy.
/// </summary>
public sealed class FuturesInfoEntry : DataSourceInfo
{
    private readonly IReadOnlyFuturesInfo futuresInfo;

    public FuturesInfoEntry(int id, string name, IReadOnlyFuturesInfo info)
        : base(id, name)
    {
        futuresInfo = info.CreateFuturesInfoDataCopy();
    }

    public override ITickerSummary FuturesInfoCopy
    {
        get { return GetFuturesInfo(); }
    }

    public IReadOnlyFuturesInfo GetFuturesInfo()
    {
        return futuresInfo;
    }
}

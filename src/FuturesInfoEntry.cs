public sealed class FuturesInfoEntry : DataSourceInfo
{
    private readonly IFuturesInfo2 futuresInfo;

    public FuturesInfoEntry(int id, string name, IFuturesInfo2 info)
        : base(id, name)
    {
        // Stores a copy made at construction, so later changes to the passed info do not show
        // here.
        futuresInfo = info.CreateFuturesInfoDataCopy();
    }

    public override ITickerSummary FuturesInfoCopy
    {
        // Returns that stored copy, not a fresh one on each read.
        get { return GetFuturesInfo(); }
    }

    public IFuturesInfo2 GetFuturesInfo()
    {
        return futuresInfo;
    }
}

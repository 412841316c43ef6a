using AutoMapper;

/// <summary>
/// The mapper the ticker objects and ticker info classes copy their info through into detached
/// plain objects: stock fundamentals, currency pair info and futures info. Built once, on first
/// use.
/// </summary>
public static class MapperProvider
{
    private static readonly IMapper Mapper = new MapperConfiguration(cfg =>
    {
        cfg.CreateMap<IMutableStockInfo, StockFundamentals>();
        cfg.CreateMap<IEditableCurrencyPairInfo, CurrencyPairInfoData>();
        cfg.CreateMap<IFuturesInfo, FuturesTickerInfo>();
    }).CreateMapper();

    public static IMapper GetMapper()
    {
        return Mapper;
    }
}

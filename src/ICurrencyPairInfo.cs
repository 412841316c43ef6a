public interface ICurrencyPairInfo : ITickerSummary
{
    IEditableCurrencyPairInfo CreateCurrencyPairInfoDataCopy();
}

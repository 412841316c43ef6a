using AutoMapper;
using System;

public sealed class FuturesTickerInfo : TickerInfoBase, IFuturesInfo, IStockInfo, ITickerSummary, IReadOnlyFuturesInfo
{
	public Nullable<decimal> TickSize { get; set; }
	public Nullable<decimal> TickValue { get; set; }

	public override IStockInfo CreateTickerInfoDataCopy()
	{
		return this.CreateFuturesInfoDataCopy();
	}

	public IFuturesInfo CreateFuturesInfoDataCopy()
	{
		FuturesTickerInfo futuresInfo = new FuturesTickerInfo();
		MapperProvider.GetMapper().Map<IFuturesInfo, FuturesTickerInfo>(this, futuresInfo);
		return futuresInfo;
	}

	public override void Update(ITickerSummary record)
	{
		this.Update((IReadOnlyFuturesInfo)record);
	}

	public void Update(IReadOnlyFuturesInfo record)
	{
		CopyTickerInfo(this, record);
	}

	public static void CopyTickerInfo(IFuturesInfo target, IReadOnlyFuturesInfo source)
	{
		TickerInfoBase.CopyTickerInfo(target, source);
		if (source.TickValue.HasValue) { target.TickValue = source.TickValue; }
		if (source.TickSize.HasValue) { target.TickSize = source.TickSize; }
	}
}

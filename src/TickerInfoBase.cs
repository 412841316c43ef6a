/*
 * Holds a ticker's description and price statistics as plain settable properties, with abstract
 * copy and update hooks for subclasses and a static merge helper. CopyTickerInfo copies only the
 * fields the source actually has, so blank or missing values never overwrite existing data.
 */
using System;

public abstract class TickerInfoBase : IStockInfo, ITickerSummary
{
	private String description;
	private Double? fiftyTwoWeekLow;
	private Double? fiftyTwoWeekHigh;
	private Double? fiftyDayAverage;
	private Double? twoHundredDayAverage;

	public abstract IStockInfo CreateTickerInfoDataCopy();
	public abstract void Update(ITickerSummary tickerInfoDataCopy);

	public String Description
	{
		get { return description; }
		set { description = value; }
	}

	public Double? FiftyTwoWeekLow
	{
		get { return fiftyTwoWeekLow; }
		set { fiftyTwoWeekLow = value; }
	}

	public Double? FiftyTwoWeekHigh
	{
		get { return fiftyTwoWeekHigh; }
		set { fiftyTwoWeekHigh = value; }
	}

	public Double? FiftyDayAverage
	{
		get { return fiftyDayAverage; }
		set { fiftyDayAverage = value; }
	}

	public Double? TwoHundredDayAverage
	{
		get { return twoHundredDayAverage; }
		set { twoHundredDayAverage = value; }
	}

	/// <summary>
	/// Example: a source with FiftyTwoWeekLow 10.5 and a null FiftyTwoWeekHigh sets the low and
	/// leaves the target's high as it was; a whitespace description is skipped.
	/// </summary>
	public static void CopyTickerInfo(IStockInfo tickerInfoDataCopy, ITickerSummary source)
	{
		if (!String.IsNullOrWhiteSpace(source.Description)) {tickerInfoDataCopy.Description = source.Description;}
		if (source.FiftyTwoWeekLow.HasValue) {tickerInfoDataCopy.FiftyTwoWeekLow = source.FiftyTwoWeekLow;}
		if (source.FiftyTwoWeekHigh.HasValue) {tickerInfoDataCopy.FiftyTwoWeekHigh = source.FiftyTwoWeekHigh;}
		if (source.FiftyDayAverage.HasValue) {tickerInfoDataCopy.FiftyDayAverage = source.FiftyDayAverage;}
		if (source.TwoHundredDayAverage.HasValue) {tickerInfoDataCopy.TwoHundredDayAverage = source.TwoHundredDayAverage;}
	}
}

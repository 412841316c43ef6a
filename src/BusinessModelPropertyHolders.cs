// Named stand-ins for the anonymous types the business model passes to SetProperty and
// RaisePropertyChanged: each wraps one value under the name of the property it reports, and only
// its type is used (as the property-name cache key).

internal sealed class DividendPayDateHolder<T>
{
  public DividendPayDateHolder(T value) { this.DividendPayDate = value; }

  public T DividendPayDate { get; }
}

internal sealed class DividendRate<T>
{
  public DividendRate(T value) { this.TrailingAnnualDividendRatePerUnit = value; }

  public T TrailingAnnualDividendRatePerUnit { get; }
}

internal sealed class DividendRatePerUnitProperty<T>
{
  public DividendRatePerUnitProperty(T value) { this.DividendRatePerUnit = value; }

  public T DividendRatePerUnit { get; }
}

internal sealed class EarningsPerShareHolder<T>
{
  public EarningsPerShareHolder(T value) { this.EarningsPerShare = value; }

  public T EarningsPerShare { get; }
}

internal sealed class ExDividendDateProperty<T>
{
  public ExDividendDateProperty(T value) { this.ExDividendDate = value; }

  public T ExDividendDate { get; }
}

internal sealed class ForwardRatePerUnitBinding<T>
{
  public ForwardRatePerUnitBinding(T value) { this.ForwardAnnualDividendRatePerUnit = value; }

  public T ForwardAnnualDividendRatePerUnit { get; }
}

internal sealed class HistoricalDividendStatusProperty<T>
{
  public HistoricalDividendStatusProperty(T value) { this.HistoricalDividendStatus = value; }

  public T HistoricalDividendStatus { get; }
}

internal sealed class MarketCapitalizationBinding<T>
{
  public MarketCapitalizationBinding(T value) { this.MarketCapitalization = value; }

  public T MarketCapitalization { get; }
}

internal sealed class PayoutRatioBinding<T>
{
  public PayoutRatioBinding(T value) { this.DividendPayoutRatio = value; }

  public T DividendPayoutRatio { get; }
}

internal sealed class PercentFrankedProperty<T>
{
  public PercentFrankedProperty(T value) { this.PercentFranked = value; }

  public T PercentFranked { get; }
}

internal sealed class PriceToEarningsBinding<T>
{
  public PriceToEarningsBinding(T value) { this.PriceToEarningsRatio = value; }

  public T PriceToEarningsRatio { get; }
}

internal sealed class PriceToSalesRatioBox<T>
{
  public PriceToSalesRatioBox(T value) { this.PriceToSalesRatio = value; }

  public T PriceToSalesRatio { get; }
}

internal sealed class RatioBox<T>
{
  public RatioBox(T value) { this.PriceEarningsToGrowthRatio = value; }

  public T PriceEarningsToGrowthRatio { get; }
}

internal sealed class StockHolder<T>
{
  public StockHolder(T value) { this.FloatingStock = value; }

  public T FloatingStock { get; }
}

internal sealed class TickSizeGetter<T>
{
  public TickSizeGetter(T value) { this.TickSize = value; }

  public T TickSize { get; }
}

internal sealed class TrailingYieldHolder<T>
{
  public TrailingYieldHolder(T value) { this.TrailingAnnualDividendYield = value; }

  public T TrailingAnnualDividendYield { get; }
}

internal sealed class YieldHolder<T>
{
  public YieldHolder(T value) { this.ForwardAnnualDividendYield = value; }

  public T ForwardAnnualDividendYield { get; }
}

internal sealed class PropertyGetter<T>
{
  public PropertyGetter(T value) { this.CalculatedOutput = value; }

  public T CalculatedOutput { get; }
}

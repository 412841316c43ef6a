/*
 * Base class for a ticker's quote sources. At construction it creates end-of-day, realtime and
 * tick quote series for the ticker's key on one data source, each given the matching maximum from
 * the user's ticker data settings. Subclasses supply the descriptor and snapshot factories.
 */
using PortfolioManager.DatabaseModel;

public abstract class TickerQuoteSourcesBase
{
  private readonly EndOfDayQuoteSeries endOfDayQuoteSeries;
  private readonly RealtimeQuoteSeries realtimeQuoteSeries;
  private readonly TickQuoteSeries tickQuoteSeries;

  public abstract SymbolBase CreateDescriptor();
  public abstract LazyProviderBase CreateSnapshot();

  protected TickerQuoteSourcesBase(DataSource dataSource, TickerBaseObject ticker)
  {
    endOfDayQuoteSeries = new EndOfDayQuoteSeries(dataSource, ticker.TickerKey, AppSettingsStore.Instance.UserTickerDataSettings.MaxEndOfDayQuotes);
    realtimeQuoteSeries = new RealtimeQuoteSeries(dataSource, ticker.TickerKey, AppSettingsStore.Instance.UserTickerDataSettings.MaxRealtimeQuotes);
    tickQuoteSeries = new TickQuoteSeries(dataSource, ticker.TickerKey, AppSettingsStore.Instance.UserTickerDataSettings.MaxTickQuotes);
  }

  /// <summary>
  /// Each getter returns the instance built in the constructor. Nothing is created on demand, so
  /// every call shares the same series.
  /// </summary>
  public EndOfDayQuoteSeries GetEndOfDayQuotes() { return this.endOfDayQuoteSeries; }
  public RealtimeQuoteSeries GetRealtimeQuotes() { return this.realtimeQuoteSeries; }
  public TickQuoteSeries GetTickQuotes() { return this.tickQuoteSeries; }
}

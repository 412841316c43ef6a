using System;
using PortfolioManager.Core.Quote;
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// One trade or quote update: last price and size, best bid and ask with their sizes, and the
/// volume so far. As a plain quote its open, high, low and close are all the last price.
/// </summary>
public sealed class TickQuote : INotifyPropertyChanged, IQuoteSnapshot, IReadOnlyQuote
{
    private double _last;
    private double _lastSize;
    private double _bid;
    private double _bidSize;
    private double _ask;
    private double _askSize;
    private double _volume;
    private DateTime _dateTime;
    private double _aux1;
    private double _aux2;
    private QuoteStatus _quoteStatus;

    /// <summary>
    /// The quote that stands for no quote: all zero, at the earliest date, with status Empty.
    /// </summary>
    public static TickQuote Empty { get; } = new TickQuote(0, 0, 0, 0, 0, 0, 0, DateTime.MinValue, 0, 0, QuoteStatus.Empty);

    public TickQuote(double last, double lastSize, double bid, double bidSize, double ask, double askSize, double volume, DateTime dateTime, double aux1, double aux2, QuoteStatus quoteStatus)
    {
        _last = last;
        _lastSize = lastSize;
        _bid = bid;
        _bidSize = bidSize;
        _ask = ask;
        _askSize = askSize;
        _volume = volume;
        _dateTime = dateTime;
        _aux1 = aux1;
        _aux2 = aux2;
        _quoteStatus = quoteStatus;
    }

    public double Last { get => _last; set { SetProperty(ref _last, value); } }
    public double LastSize { get => _lastSize; set { SetProperty(ref _lastSize, value); } }
    public double Bid { get => _bid; set { SetProperty(ref _bid, value); } }
    public double BidSize { get => _bidSize; set { SetProperty(ref _bidSize, value); } }
    public double Ask { get => _ask; set { SetProperty(ref _ask, value); } }
    public double AskSize { get => _askSize; set { SetProperty(ref _askSize, value); } }
    public double Volume { get => _volume; set { SetProperty(ref _volume, value); } }
    public DateTime DateTime { get => _dateTime; set { SetProperty(ref _dateTime, value); } }
    public double Aux1 { get => _aux1; set { SetProperty(ref _aux1, value); } }
    public double Aux2 { get => _aux2; set { SetProperty(ref _aux2, value); } }
    public QuoteStatus QuoteStatus { get => _quoteStatus; set { SetProperty(ref _quoteStatus, value); } }

    public double Close => _last;
    public double Open => _last;
    public double High => _last;
    public double Low => _last;

    IReadOnlyQuote IReadOnlyQuote.Clone() => Clone();

    IReadOnlyQuote IReadOnlyQuote.CloneTo(DateTime dateTime) => CloneTo(dateTime);

    public TickQuote Clone() => CloneTo(DateTime);

    public TickQuote CloneTo(DateTime dateTime) => new TickQuote(Last, LastSize, Bid, BidSize, Ask, AskSize, Volume, dateTime, Aux1, Aux2, QuoteStatus);

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Stores the value and tells the bound views, only when it changed.
    /// </summary>
    private void SetProperty<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
    {
        if (Equals(field, value))
        {
            return;
        }
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

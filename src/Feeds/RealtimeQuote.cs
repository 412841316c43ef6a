using System;
using PortfolioManager.Core.Quote;
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// An intraday bar (open, high, low, close, volume) at a moment; the quote editors bind to it.
/// </summary>
public sealed class RealtimeQuote : INotifyPropertyChanged, IRealtimeQuote, IReadOnlyQuote
{
    private double _close;
    private double _open;
    private double _high;
    private double _low;
    private double _volume;
    private DateTime _dateTime;
    private double _aux1;
    private double _aux2;
    private QuoteStatus _quoteStatus;

    /// <summary>
    /// The quote that stands for no quote: all zero, at the earliest date, with status Empty.
    /// </summary>
    public static RealtimeQuote Empty { get; } = new RealtimeQuote(0, 0, 0, 0, 0, DateTime.MinValue, 0, 0, QuoteStatus.Empty);

    public RealtimeQuote(double close, double open, double high, double low, double volume, DateTime dateTime, double aux1, double aux2, QuoteStatus quoteStatus)
    {
        _close = close;
        _open = open;
        _high = high;
        _low = low;
        _volume = volume;
        _dateTime = dateTime;
        _aux1 = aux1;
        _aux2 = aux2;
        _quoteStatus = quoteStatus;
    }

    public double Close { get => _close; set { SetProperty(ref _close, value); } }
    public double Open { get => _open; set { SetProperty(ref _open, value); } }
    public double High { get => _high; set { SetProperty(ref _high, value); } }
    public double Low { get => _low; set { SetProperty(ref _low, value); } }
    public double Volume { get => _volume; set { SetProperty(ref _volume, value); } }
    public DateTime DateTime { get => _dateTime; set { SetProperty(ref _dateTime, value); } }
    public double Aux1 { get => _aux1; set { SetProperty(ref _aux1, value); } }
    public double Aux2 { get => _aux2; set { SetProperty(ref _aux2, value); } }
    public QuoteStatus QuoteStatus { get => _quoteStatus; set { SetProperty(ref _quoteStatus, value); } }

    IReadOnlyQuote IReadOnlyQuote.Clone() => Clone();

    IReadOnlyQuote IReadOnlyQuote.CloneTo(DateTime dateTime) => CloneTo(dateTime);

    public RealtimeQuote Clone() => CloneTo(DateTime);

    public RealtimeQuote CloneTo(DateTime date) => new RealtimeQuote(Close, Open, High, Low, Volume, date, Aux1, Aux2, QuoteStatus);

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

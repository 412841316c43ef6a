/*
 * A mutable end-of-day price bar that holds close, open, high, low, volume, open interest, a
 * timestamp, two auxiliary values and a status. Each property setter reports changes through the
 * bindable base class, either by SetProperty or by RaisePropertyChanged. UpdateWith copies another
 * quote's values in through those setters, and the clone members build new instances. Ordering
 * between quotes uses only the timestamp.
 */
using System;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Core.Quote
{
    /// <summary>
    /// Represents EOD quote.
    /// </summary>
    public sealed class EndOfDayQuote : SimpleBindableObject, IComparable<EndOfDayQuote>, IEndOfDayQuote, IReadOnlyQuote
    {
        /// <summary>
        /// The shared Empty value has all numbers at zero, DateTime.MinValue and status Empty.
        /// Because the class has public setters, a change made through Empty is seen by every
        /// caller that reads it.
        /// </summary>
        private static readonly EndOfDayQuote _empty = new EndOfDayQuote(0, 0, 0, 0, 0, 0, DateTime.MinValue, 0, 0, QuoteStatus.Empty);

        /// <summary>
        /// A value of <see cref="EndOfDayQuote"/> that has no value.
        /// </summary>
        public static EndOfDayQuote Empty => _empty;

        private double _close;
        private double _open;
        private double _high;
        private double _low;
        private double _volume;
        private double _openInterest;
        private DateTime _dateTime;
        private double _aux1;
        private double _aux2;
        private QuoteStatus _quoteStatus;

        /// <param name="close">Close price.</param>
        /// <param name="aux1">Aux value.</param>
        /// <param name="aux2">Aux value.</param>
        public EndOfDayQuote(double close, double open, double high, double low, double volume, double openInterest, DateTime dateTime,
            double aux1, double aux2, QuoteStatus quoteStatus)
        {
            // The constructor stores dateTime exactly as given and skips the truncation in the
            // DateTime setter, so a time of day passed here is kept.
            _close = close;
            _open = open;
            _high = high;
            _low = low;
            _volume = volume;
            _openInterest = openInterest;
            _dateTime = dateTime;
            _aux1 = aux1;
            _aux2 = aux2;
            _quoteStatus = quoteStatus;
        }

        public double Close
        {
            get => _close;
            set { SetProperty(ref _close, value, () => Close); }
        }
        public double Open
        {
            get => _open;
            set { SetProperty(ref _open, value, () => Open); }
        }
        public double High
        {
            get => _high;
            set { SetProperty(ref _high, value, () => High); }
        }
        public double Low
        {
            get => _low;
            set { SetProperty(ref _low, value, () => Low); }
        }
        public double Volume
        {
            get => _volume;
            set { SetProperty(ref _volume, value, () => Volume); }
        }
        public double OI
        {
            get => _openInterest;
            set { SetProperty(ref _openInterest, value, () => OI); }
        }
        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                // The value is truncated to an interval of one day's ticks. The truncated result,
                // not the raw input, is compared with the stored field, so a notification is
                // raised only when the stored day value actually changes.
                var truncatedValue = DateTimeExtensions.TruncateToInterval(value, TimeSpan.TicksPerDay);
                if (_dateTime != truncatedValue)
                {
                    _dateTime = truncatedValue;
                    RaisePropertyChanged(Get(() => DateTime));
                }
            }
        }
        public double Aux1
        {
            get => _aux1;
            set { SetProperty(ref _aux1, value, () => Aux1); }
        }
        public double Aux2
        {
            get => _aux2;
            set { SetProperty(ref _aux2, value, () => Aux2); }
        }
        public QuoteStatus QuoteStatus
        {
            get => _quoteStatus;
            set { SetProperty(ref _quoteStatus, value, () => QuoteStatus); }
        }

        /// <summary>
        /// Nine values are copied through their setters, so each one may raise its own change
        /// notification and DateTime is truncated. QuoteStatus is not copied and keeps its current
        /// value. A null argument throws a NullReferenceException at the first read.
        /// </summary>
        public void UpdateWith(IEndOfDayQuote endOfDayQuote)
        {
            Close = endOfDayQuote.Close;
            Open = endOfDayQuote.Open;
            High = endOfDayQuote.High;
            Low = endOfDayQuote.Low;
            Volume = endOfDayQuote.Volume;
            OI = endOfDayQuote.OI;
            DateTime = endOfDayQuote.DateTime;
            Aux1 = endOfDayQuote.Aux1;
            Aux2 = endOfDayQuote.Aux2;
        }

        #region Clone

        /// <summary>
        /// Both interface clone members delegate to CloneTo, so every clone path builds the new
        /// quote the same way.
        /// </summary>
        IReadOnlyQuote IReadOnlyQuote.Clone() => CloneTo(DateTime);

        IReadOnlyQuote IReadOnlyQuote.CloneTo(DateTime dateTime) => CloneTo(dateTime);

        public EndOfDayQuote Clone() => CloneTo(DateTime);

        #endregion
        /// <summary>
        /// The status is copied along with all values, and dateTime is stored untruncated because
        /// it goes through the constructor.
        /// </summary>
        public EndOfDayQuote CloneTo(DateTime dateTime) => new EndOfDayQuote(Close, Open, High, Low, Volume, OI, dateTime, Aux1, Aux2, QuoteStatus);

        #region IComparable<EndOfDayQuote> Members

        /// <summary>
        /// Quotes with equal DateTime compare as 0 whatever their prices are. A null other throws a
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(EndOfDayQuote other) => DateTime.CompareTo(other.DateTime);

        #endregion
    }
}

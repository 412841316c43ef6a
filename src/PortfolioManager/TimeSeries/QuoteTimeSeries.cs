/*
 * Holds quotes as dated points; SelectField projects one numeric field of each quote into a
 * ValueTimeSeries and keeps each point's DateTime.
 */
using PortfolioManager.Core.Quote;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.TimeSeries
{
    public class QuoteTimeSeries : TimeSeriesDataList<IReadOnlyQuote>
    {
        public QuoteTimeSeries() : base(0) { }

        public QuoteTimeSeries(IEnumerable<IReadOnlyQuote> data, Func<IReadOnlyQuote, DateTime> getDateTime) : base(data, getDateTime) { }

        public ValueTimeSeries SelectField(Func<IReadOnlyQuote, double> selectFieldFunc)
        {
            return new ValueTimeSeries(this.Select(p => new DataPoint<double>(p.DateTime, selectFieldFunc(p.Value))));
        }
    }
}

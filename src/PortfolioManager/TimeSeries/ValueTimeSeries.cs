/*
 * Scalar arithmetic on a series of dated doubles. Each operation returns a new series of the same
 * length, built in index order, with every date kept and only the value changed; the source series
 * is left untouched.
 */
using System;
using System.Collections.Generic;

namespace PortfolioManager.TimeSeries
{
    public partial class ValueTimeSeries : TimeSeriesDataList<double>
    {
        public ValueTimeSeries() : base(0) { }

        public ValueTimeSeries(int capacity) : base(capacity) { }

        public ValueTimeSeries(IEnumerable<DataPoint<double>> data) : base(data) { }

        public ValueTimeSeries Multiply(double value)
        {
            DataPoint<double> dateTimeValue;
            // Pre-sized to Count, so filling it needs no regrowth.
            var valueTimeSeries = new ValueTimeSeries(this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                dateTimeValue = this[i];
                // For example, values 2 and 4 with Multiply(3) become 6 and 12 on the same dates.
                valueTimeSeries.Add(dateTimeValue.DateTime, dateTimeValue.Value * value);
            }

            return valueTimeSeries;
        }

        public ValueTimeSeries Add(double value)
        {
            DataPoint<double> dateTimeValue;
            var valueTimeSeries = new ValueTimeSeries(this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                dateTimeValue = this[i];
                valueTimeSeries.Add(dateTimeValue.DateTime, dateTimeValue.Value + value);
            }

            return valueTimeSeries;
        }

        public ValueTimeSeries Subtract(double value)
        {
            DataPoint<double> dateTimeValue;
            var valueTimeSeries = new ValueTimeSeries(this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                dateTimeValue = this[i];
                valueTimeSeries.Add(dateTimeValue.DateTime, dateTimeValue.Value - value);
            }

            return valueTimeSeries;
        }

        public ValueTimeSeries Divide(double value)
        {
            DataPoint<double> dateTimeValue;
            var valueTimeSeries = new ValueTimeSeries(this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                dateTimeValue = this[i];
                // Division follows double rules: dividing by 0 gives infinity, or NaN for a zero
                // value.
                valueTimeSeries.Add(dateTimeValue.DateTime, dateTimeValue.Value / value);
            }

            return valueTimeSeries;
        }
    }
}

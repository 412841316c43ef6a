// Stands in for SciChart.Charting.Model.DataSeries (IDataSeries, XyDataSeries<TX, TY>): named
// series of X/Y points that the renderable series show.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }

        int Count { get; }

        IList XValues { get; }

        IList YValues { get; }

    }

    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        readonly List<TX> _xValues = new List<TX>();
        readonly List<TY> _yValues = new List<TY>();

        public string SeriesName { get; set; }

        /// <summary>Room reserved for this many points, so appending up to it does not grow the
        /// buffers again.</summary>
        public int Capacity
        {
            get { return _xValues.Capacity; }
            set
            {
                if (value < _xValues.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Capacity cannot be less than the point count.");
                }
                _xValues.Capacity = value;
                _yValues.Capacity = value;
            }
        }

        public int Count => _xValues.Count;

        public IList XValues => _xValues;

        public IList YValues => _yValues;

        /// <summary>Adds one point at the end.</summary>
        public void Append(TX x, TY y)
        {
            _xValues.Add(x);
            _yValues.Add(y);
        }
    }
}

namespace SciChart.Charting.Model.ChartData
{
    /// <summary>Not used by the program; it only gives the imported namespace a type.</summary>
    internal static class NamespaceMarker
    {
    }
}

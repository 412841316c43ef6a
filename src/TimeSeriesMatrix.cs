using PortfolioManager.Core;
using PortfolioManager.TimeSeries;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Rows are keyed by date in ascending order and columns by ticker, in the enumeration order of the
/// source dictionary's keys.
/// </summary>
public sealed class TimeSeriesMatrix
{
    private readonly Dictionary<TickerKey, int> _TickerKeyToColumn;
    private readonly SortedDictionary<System.DateTime, double?[]> _TimeSerieTable;

    public TimeSeriesMatrix(IReadOnlyDictionary<TickerKey, ValueTimeSeries> dictionary)
    {
        _TickerKeyToColumn = GenerateTickerKeyToColumnMap(dictionary.Keys);
        _TimeSerieTable = CreateTimeSeriesTable(dictionary, _TickerKeyToColumn);
    }

    public IReadOnlyDictionary<TickerKey, int> 
        GetTickerIndex() => _TickerKeyToColumn;

    public IReadOnlyDictionary<System.DateTime, double?[]> 
        GetSeriesByDate() => _TimeSerieTable;

    public int 
        CountDates() => _TimeSerieTable.Count;

    public int 
        CountTickers() => _TickerKeyToColumn.Count;

    /// <summary>
    /// Throws KeyNotFoundException for an unknown ticker or a date absent from every series; a
    /// missing value on a known date returns null.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("akad")]
    public double? this[TickerKey key, System.DateTime date]
    {
        get 
        {
            int column;
            if (!_TickerKeyToColumn.TryGetValue(key, out column))
                throw new KeyNotFoundException(ResourceStrings.Lookup(-467480788));

            double?[] row;
            if (!_TimeSerieTable.TryGetValue(date, out row))
                throw new KeyNotFoundException(ResourceStrings.Lookup(-467481381));

            return row[column];
        }
    }

    #region Private Methods

    private static Dictionary<TickerKey, int> 
        GenerateTickerKeyToColumnMap(IEnumerable<TickerKey> keys)
    {
        var tickerKeyToColumn = new Dictionary<TickerKey, int>();
        int c = 0;
        foreach (var key in keys)
            tickerKeyToColumn.Add(key, c++);
        return tickerKeyToColumn;
    }

    private static SortedDictionary<System.DateTime, double?[]> 
        CreateTimeSeriesTable(IReadOnlyDictionary<TickerKey, ValueTimeSeries> timeSeriesMap, IReadOnlyDictionary<TickerKey, int> tickerKeyToColumn)
    {
        var timeSerieTable = new SortedDictionary<System.DateTime, double?[]>();
        foreach (var kv in timeSeriesMap)
        {
            var col = tickerKeyToColumn[kv.Key];
            foreach (DataPoint<double> et in kv.Value)
            {
                double?[] row;
                if (!timeSerieTable.TryGetValue(et.DateTime, out row))
                {
                    // Row width equals the ticker count, which matches the column map because both
                    // come from the same dictionary.
                    row = new double?[timeSeriesMap.Count];
                    timeSerieTable.Add(et.DateTime, row);
                }

                row[col] = et.Value;
            }
        }

        // Fills each gap with the previous date's value for that ticker. Example: a ticker with 5
        // on Monday and no point on Tuesday reads 5 on Tuesday. Gaps before a ticker's first point
        // stay null.
        if (timeSerieTable.Count > 1)
        {
            var values = timeSerieTable.First().Value;
            foreach(var kv in timeSerieTable.Skip(1))
            {
                for(int i = 0; i < kv.Value.Length; i++)
                {
                    if (!kv.Value[i].HasValue)
                        kv.Value[i] = values[i];
                }

                // The filled row becomes the source for the next date, so a value carries across
                // several missing dates in a row.
                values = kv.Value;
            }
        }
        return timeSerieTable;
    }

    #endregion Private Methods
}

/*
 * Keeps data points in a list ordered by DateTime, oldest first, and answers lookups by binary
 * search on that order. Add keeps the order for single points, but the constructors take their
 * input order as given, so every search assumes it was already sorted. Each search treats a
 * negative BinarySearchHelper result as the bitwise complement of the insertion point. Trimming,
 * projection and the nearest-point lookups all lean on that same ordered list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

public class TimeSeriesDataList<T> : ITimeSeries<T>, IReadOnlyList<DataPoint<T>>
{
    [NotNull]
    private readonly ResultList<DataPoint<T>> _dataList;

    public TimeSeriesDataList([NotNull] IEnumerable<T> data, [NotNull] Func<T, DateTime> getDateTime) 
    {
        var dataPointList = data.Select(t => new DataPoint<T>(getDateTime(t), t));
        _dataList = new ResultList<DataPoint<T>>(dataPointList);
    }

    public TimeSeriesDataList([NotNull] IEnumerable<DataPoint<T>> data)
    {
        _dataList = new ResultList<DataPoint<T>>(data);
    }

    public TimeSeriesDataList(int capacity)
    {
        _dataList = new ResultList<DataPoint<T>>(capacity);
    }

    [CanBeNull]
    public DataPoint<T> NewestOrDefault() => _dataList.LastOrDefault();

    [CanBeNull]
    public DataPoint<T> OldestOrDefault() => _dataList.FirstOrDefault();

    /// <summary>
    /// Gets the number of elements contained in the System.Collections.Generic.IReadOnlyCollection`1.
    /// </summary>
    /// 
    /// <returns>
    /// The number of elements contained in the System.Collections.Generic.IReadOnlyCollection`1.
    /// </returns>
    public int Count => _dataList.Count;

    /// <summary>Gets the element at the specified index in the read-only list.</summary>
    /// 
    /// <returns>The element at the specified index in the read-only list.</returns>
    /// <param name="index">The zero-based index of the element to get.</param>
    public DataPoint<T> this[int index] => _dataList[index];

    public void Add(DataPoint<T> dataPoint)
    {
        // Count is tested first so NewestOrDefault is only read on a non-empty list; a point not
        // older than the newest is appended without searching, so equal timestamps keep insertion
        // order at the end.
        if (Count == 0 || NewestOrDefault().DateTime <= dataPoint.DateTime)
        {
            _dataList.Add(dataPoint);
        }
        else
        {
            var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dataPoint.DateTime));

            if (index < 0)
            {
                // No exact match: the complement gives the position that keeps the list sorted,
                // e.g. inserting 15 into 10, 20, 30 yields index 1.
                index = ~index;
            }

            _dataList.Insert(index, dataPoint);
        }
    }

    public void Add(DateTime dateTime, T value) => Add(new DataPoint<T>(dateTime, value));

    public void Clear() => _dataList.Clear();

    /// <summary>
    /// Matches on the timestamp alone; the value of the point is not compared.
    /// </summary>
    public bool Contains(DataPoint<T> dataPoint) => Contains(dataPoint.DateTime);

    public bool Contains(DateTime dateTime) => BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime)) >= 0;

    public bool Remove(DataPoint<T> dataPoint) => Remove(dataPoint.DateTime);

    public bool Remove(DateTime dateTime)
    {
        var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime));

        if (index < 0)
        {
            return false;
        }

        _dataList.RemoveAt(index);

        return true;
    }

    /// <summary>
    /// Keeps points from startDateTime up to but not including endDateTime: with 1, 2, 3, 4, 5 and
    /// Trim(2, 4), the first pass removes 1 and the second finds 4 at index 2 and removes 4 and 5,
    /// leaving 2, 3.
    /// </summary>
    public void Trim(DateTime startDateTime, DateTime endDateTime)
    {
        var index1 = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(startDateTime));
        var remainder = index1 < 0 ? ~index1 : index1;

        _dataList.RemoveRange(0, remainder);

        // The search runs again because the first RemoveRange shifted every index.
        var index2 = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(endDateTime));
        var rangeStart = index2 < 0 ? ~index2 : index2;

        if (rangeStart < Count)
        {
            _dataList.RemoveRange(rangeStart, Count - rangeStart);
        }
    }

    [NotNull]
    public TimeSeriesDataList<T> GetTrimmedTimeSeriesDataList(DateTime startDateTime, DateTime endDateTime)
    {
        // Same bounds as Trim but copied into a new list, so this list is left unchanged; both
        // searches run on the unmodified list.
        var index1 = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(startDateTime));
        var index2 = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(endDateTime));
        var remainder = index1 < 0 ? ~index1 : index1;
        var rangeStart = index2 < 0 ? ~index2 : index2;
        var trimmedList = new TimeSeriesDataList<T>(_dataList.GetRange(remainder, rangeStart - remainder));

        return trimmedList;
    }

    [NotNull]
    public TimeSeriesDataList<FieldT> SelectField<FieldT>([NotNull] Func<T, FieldT> field) => new TimeSeriesDataList<FieldT>(_dataList.Select(item => new DataPoint<FieldT>(item.DateTime, field(item.Value))));

    public bool TryFindDataPoint(DateTime dateTime, out DataPoint<T> dataPoint)
    {
        if (Count == 0)
        {
            dataPoint = default(DataPoint<T>);
            return false;
        }

        var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime));

        // if not found, return false
        if (index < 0)
        {
            dataPoint = default(DataPoint<T>);
            return false;
        }

        dataPoint = _dataList[index];

        return true;
    }

    public bool TryFindDataPointOrNearestNewer(DateTime dateTime, out DataPoint<T> dataPoint)
    {
        // A target after the newest point has no newer neighbour, and one at or before the oldest
        // is answered by the oldest without searching.
        if (Count == 0 || (dateTime > NewestOrDefault().DateTime))
        {
            dataPoint = default(DataPoint<T>);
            return false;
        }

        if (dateTime <= OldestOrDefault().DateTime)
        {
            dataPoint = OldestOrDefault();
            return true;
        }

        var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime));

        if (index < 0)
        {
            // Between two points the insertion index is the first newer one: with 10, 20, 30 and
            // 25 it is 2, giving 30.
            index = ~index;

            if (index < Count)
            {
                // We didn't find an exact match so return nearest newer
                dataPoint = _dataList[index];
                return true;
            }

            dataPoint = default(DataPoint<T>);
            return false;
        }

        dataPoint = _dataList[index];

        return true;
    }

    public bool TryFindDataPointOrNearestOlder(DateTime dateTime, out DataPoint<T> dataPoint)
    {
        if (Count == 0 || (dateTime < OldestOrDefault().DateTime))
        {
            dataPoint = default(DataPoint<T>);
            return false;
        }

        if (dateTime >= NewestOrDefault().DateTime)
        {
            dataPoint = NewestOrDefault();
            return true;
        }

        var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime));

        if (index < 0)
        {
            index = ~index;

            if (index > 0)
            {
                // The point just before the insertion index is the nearest older one: with 10, 20,
                // 30 and 25 that is 20.
                dataPoint = _dataList[index - 1];
                return true;
            }

            dataPoint = default(DataPoint<T>);
            return false;
        }

        dataPoint = _dataList[index];

        return true;
    }

    public bool TryFindDataPointOrNearest(
        DateTime dateTime,
        out DataPoint<T> dataPoint,
        DateTime? minDateTime = null,
        DateTime? maxDateTime = null)
    {
        if (Count == 0)
        {
            dataPoint = default(DataPoint<T>);
            return false;
        }

        // Targets outside the series are clamped to its ends here, before minDateTime and
        // maxDateTime are looked at, so those bounds only apply between two points.
        if (dateTime >= NewestOrDefault().DateTime)
        {
            dataPoint = NewestOrDefault();
            return true;
        }

        if (dateTime <= OldestOrDefault().DateTime)
        {
            dataPoint = OldestOrDefault();
            return true;
        }

        var index = BinarySearchHelper.BinarySearch(_dataList, t => t.DateTime.CompareTo(dateTime));

        if (index < 0)
        {
            index = ~index;

            var indexOlder = index;
            var indexNewer = index - 1;

            if (indexOlder == 0)
            {
                dataPoint = _dataList[indexOlder];
                return true;
            }

            if (indexOlder == Count)
            {
                dataPoint = _dataList[indexOlder - 1];
                return true;
            }

            // olderValue is the point before the target and newerValue the one after; tsOlder
            // holds the gap to newerValue and tsNewer the gap to olderValue.
            var olderValue = _dataList[indexNewer];
            var newerValue = _dataList[indexOlder];

            var tsOlder = newerValue.DateTime - dateTime;
            var tsNewer = dateTime - olderValue.DateTime;

            if (minDateTime.HasValue && !maxDateTime.HasValue)
            {
                dataPoint = olderValue.DateTime < minDateTime ? newerValue : (tsOlder > tsNewer ? olderValue : newerValue);
            }
            else if (!minDateTime.HasValue && maxDateTime.HasValue)
            {
                dataPoint = newerValue.DateTime > maxDateTime ? olderValue : (tsOlder > tsNewer ? olderValue : newerValue);
            }
            else if (minDateTime.HasValue && maxDateTime.HasValue)
            {
                // With both bounds set, false is returned only when the older point is before
                // minDateTime and the newer one after maxDateTime; one point out of bounds makes
                // the other the answer.
                if (olderValue.DateTime < minDateTime)
                    if (newerValue.DateTime > maxDateTime)
                    {
                        dataPoint = default(DataPoint<T>);
                        return false;
                    }

                if (olderValue.DateTime < minDateTime)
                {
                    dataPoint = newerValue;
                    return true;
                }

                dataPoint = newerValue.DateTime > maxDateTime ? olderValue : (tsOlder > tsNewer ? olderValue : newerValue);
            }
            else 
            {
                // Nearest wins and a tie goes to the newer point: with 10 and 20, a target of 14
                // gives 10 and 15 gives 20.
                dataPoint = tsOlder > tsNewer ? olderValue : newerValue;
            }

            return true;
        }

        dataPoint = _dataList[index];

        return true;
    }

    public IEnumerator<DataPoint<T>> GetEnumerator() => _dataList.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

using System;

/// <summary>
/// One value of a time series with the moment it belongs to.
/// </summary>
public sealed class DataPoint<T>
{
    private readonly DateTime _dateTime;
    private readonly T _value;

    public DataPoint(DateTime dateTime, T value)
    {
        _dateTime = dateTime;
        _value = value;
    }

    public DateTime DateTime => _dateTime;

    public T Value => _value;

    public override string ToString() => string.Format("{0:u}: {1}", _dateTime, _value);
}

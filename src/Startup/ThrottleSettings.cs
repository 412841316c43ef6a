/// <summary>
/// Three values handed to a Dapper statement together; Dapper binds each property to the
/// statement's parameter of the same name.
/// </summary>
internal sealed class ThrottleSettings<TFirst, TSecond, TThird>
{
    public ThrottleSettings(TFirst first, TSecond second, TThird third)
    {
        First = first;
        Second = second;
        Third = third;
    }

    public TFirst First { get; }

    public TSecond Second { get; }

    public TThird Third { get; }
}

/// <summary>
/// Two values handed to a Dapper statement together; Dapper binds each property to the statement's
/// parameter of the same name.
/// </summary>
internal sealed class ParameterPair<TFirst, TSecond>
{
    public ParameterPair(TFirst first, TSecond second)
    {
        First = first;
        Second = second;
    }

    public TFirst First { get; }

    public TSecond Second { get; }
}

/// <summary>
/// Converts a seconds value by multiplying it; for example, 0.5 gives 500 milliseconds.
/// </summary>
public static class TimeUnitExtensions
{
    public static double ToNanoseconds(this double a ) => a * 1e+9;
    public static double ToMicroseconds(this double a ) => a * 1e+6;
    public static double ToMilliseconds(this double a ) => a * 1e+3;
}

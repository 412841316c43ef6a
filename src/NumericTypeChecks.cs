using System;

public static class NumericTypeChecks
{
    public static bool IsNumeric(object value)
    {
        switch(value)
        {
            case sbyte _:
            case byte _:
            case short _:
            case ushort _:
            case int _:
            case uint _:
            case long _:
            case ulong _:
            case float _:
            case double _:
            case decimal _: return true;
            default:        return false;
        }
    }

    public static bool IsIntegral(object value)
    {
        switch(value)
        {
            case sbyte _:
            case byte _:
            case short _:
            case ushort _:
            case int _:
            case uint _:
            case long _:
            case ulong _: return true;
            default:      return false;
        }
    }

    public static bool IsFractional(object value)
    {
        switch(value)
        {
            case float _:
            case double _:
            case decimal _: return true;
            default:        return false;
        }
    }

    public static bool IsNumericType(Type type)
    {
        if(type == typeof(sbyte) ||
           type == typeof(byte) ||
           type == typeof(short) ||
           type == typeof(ushort) ||
           type == typeof(int) ||
           type == typeof(uint) ||
           type == typeof(long) ||
           type == typeof(ulong) ||
           type == typeof(float) ||
           type == typeof(double) ||
           type == typeof(decimal))
        {
            return true;
        }
        return false;
    }
}

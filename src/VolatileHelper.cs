/*
 * Each ReadWrite method reads a shared static int with a volatile read, stores it into the ref
 * argument converted to that argument's type, then writes it to a second static int with a
 * volatile write. The clear methods zero array elements.
 */
using System;
using System.Threading;

internal static class VolatileHelper
{
    static int source, sink;

    public static void ReadWriteByte(ref byte b)
    {
        b = (byte)Volatile.Read(ref source);
        Volatile.Write(ref sink, b);
    }

    public static void ReadWriteInt(ref int value)
    {
        value = Volatile.Read(ref source);
        Volatile.Write(ref sink, value);
    }

    public static void ReadWriteLong(ref long l)
    {
        l = Volatile.Read(ref source);
        // The long is cast back to int before the write, so only its low 32 bits reach sink.
        Volatile.Write(ref sink, (int)l);
    }

    public static void ReadWriteChar(ref char c)
    {
        c = (char)Volatile.Read(ref source);
        Volatile.Write(ref sink, c);
    }

    public static void ClearRange(Array array, int index, int length)
    {
        Array.Clear(array, index, length);
    }

    public static void ClearArray(Array array)
    {
        // The length comes from the first dimension, and clearing starts at index 0.
        VolatileHelper.ClearRange(array, 0, array.GetLength(0));
    }
}

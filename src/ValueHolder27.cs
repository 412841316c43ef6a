/// <summary>
/// ValueHolder27 is a mutable box for one value of T0. StringHasher computes a 32-bit FNV-1a hash
/// over a string's UTF-16 characters.
/// </summary>
public sealed class ValueHolder27<T0>
{
    private T0 value;

    public ValueHolder27(T0 a)
    {
        this.Value = a;
    }

    public ValueHolder27()
    {
        this.Value = default(T0);
    }

    public T0 Value
    {
        get { return value; }

        set { this.value = value; }
    }
}

internal sealed class StringHasher
{
    internal static uint ComputeHash(string text)
    {
        // Null hashes to 0, while an empty string returns the offset basis 2166136261.
        uint hash = default(uint);
        if (text != null)
        {
            hash = 2166136261;
            int index = 0;
            while (index < text.Length)
            {
                // This relies on unchecked uint wraparound modulo 2^32.
                hash = ((uint)text[index] ^ hash) * 16777619;
                index++;
            }
        }

        return hash;
    }
}

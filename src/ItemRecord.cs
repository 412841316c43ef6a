/// <summary>
/// Mutable record holding an id, a flag byte, arrays of CounterState segments and TransactionRecord
/// entries, a name and a size, each exposed through a get/set pair. HasBit1, HasBit4 and HasBit8
/// each test one bit of the flag byte, so a flags value of 13 (8+4+1) makes all three true, while 2
/// makes all three false.
/// </summary>
internal sealed class ItemRecord
{
    int _Id;
    byte _Flags;

    CounterState[] _Segments;
    TransactionRecord[] _Entries;

    string _Name;

    int _Size;



    public TransactionRecord[] GetEntries()
    {
        return _Entries;
    }
    public void SetEntries(TransactionRecord[] val)
    {
        _Entries = val;
    }


    public CounterState[] GetSegments()
    {
        return _Segments;
    }
    public void SetSegments(CounterState[] val)
    {
        _Segments = val;
    }


    public string GetName()
    {
        return _Name;
    }
    public void SetName(string val)
    {
        _Name = val;
    }


    public int GetSize() { return _Size; }
    public void SetSize(int value) { _Size = value; }


    public int GetId()
    {
        return _Id;
    }
    public void SetId(int value)
    {
        _Id = value;
    }

    public byte GetFlags()
    {
        return _Flags;
    }
    public void SetFlags(byte value)
    {
        _Flags = value;
    }

    public bool HasBit8()
    {
        return (GetFlags() & 8) != 0;
    }

    public bool HasBit4()
    {
        return (GetFlags() & 4) != 0;
    }

    public bool HasBit1()
    {
        return (GetFlags() & 1) != 0;
    }
}

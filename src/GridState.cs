/// <summary>
/// Stores a grid header's state as plain fields, read and written through paired get and set
/// methods with no checks. The byte provider request is answered with a fixed value.
/// </summary>
internal sealed class GridState : ByteProviderBase
{
    private byte flags;
    private HeaderInfo primaryObject;
    private string label;
    private HeaderInfo[] items;
    private HeaderInfo[] extraItems;
    private HeaderInfo defaultItem;

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public bool IsHidden()
    {
        // Bit value 2 of the flags marks the grid as hidden. For example, flags 3 reports both
        // hidden and read-only.
        return (GetFlags() & 2) != 0;
    }

    public bool IsReadOnly()
    {
        // Bit value 1 marks read-only, independently of the hidden bit.
        return (GetFlags() & 1) != 0;
    }

    public HeaderInfo GetPrimaryObject()
    {
        return primaryObject;
    }

    public void SetPrimaryObject(HeaderInfo value)
    {
        primaryObject = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public HeaderInfo[] GetItems()
    {
        return items;
    }

    public void SetItems(HeaderInfo[] value)
    {
        // Keeps the array reference as given, and null is accepted.
        items = value;
    }

    public HeaderInfo[] GetExtraItems()
    {
        return extraItems;
    }

    public void SetExtraItems(HeaderInfo[] value)
    {
        extraItems = value;
    }

    public HeaderInfo GetDefaultItem()
    {
        return defaultItem;
    }

    public void SetDefaultItem(HeaderInfo value)
    {
        defaultItem = value;
    }

    public override byte GetByte()
    {
        return 2;
    }
}

/// <summary>
/// Mutable record that stores a profile header, a label and an active flag through plain getters
/// and setters. Its GetByte override ignores all of that state and always returns 0.
/// </summary>
internal sealed class ProfileRecord : ByteProviderBase
{
    private HeaderInfo profile;
    private string label;
    private bool active;

    public HeaderInfo GetProfile()
    {
        return profile;
    }

    public void SetProfile(HeaderInfo value)
    {
        profile = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public bool IsActive()
    {
        return active;
    }

    public void SetActive(bool value)
    {
        active = value;
    }

    public override byte GetByte()
    {
        return 0;
    }
}

/// <summary>
/// Immutable after construction because all setters are private. The name and description are
/// stored as given, null included.
/// </summary>
public sealed class VersionInfo
{
    string _name;
    string _description;
    int _version;

    public VersionInfo(string name, string description, int version)
    {
        SetName(name);
        SetDescription(description);
        Version = version;
    }

    public string GetName()
    {
        return _name;
    }

    private void SetName(string name)
    {
        _name = name;
    }

    public string GetDescription()
    {
        return _description;
    }

    private void SetDescription(string description)
    {
        _description = description;
    }

    public int Version
    {
        get
        {
            return _version;
        }

        private set
        {
            _version = value;
        }
    }
}

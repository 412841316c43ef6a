/// <summary>
/// The index files of a MetaStock data directory that SecurityCatalog reads: the master file that
/// must exist, the extended master file and the user (extra) master file.
/// </summary>
public static class FileNames
{
    public static readonly DataFileName Data = new DataFileName("MASTER");
    public static readonly DataFileName EncryptedData = new DataFileName("EMASTER");
    public static readonly DataFileName UserData = new DataFileName("XMASTER");
}

/// <summary>
/// A file name inside a data directory.
/// </summary>
public sealed class DataFileName
{
    public DataFileName(string path)
    {
        Path = path;
    }

    public string Path { get; }
}

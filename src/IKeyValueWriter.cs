/// <summary>
/// Writes one entry made of a string key and a string value.
/// </summary>
internal interface IKeyValueWriter
{
    void WriteEntry(string key, string value);
}

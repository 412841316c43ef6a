/// <summary>
/// Read contract for a binary payload's version number, hash bytes and length.
/// </summary>
internal interface IBinaryPayload
{
    int GetVersion();
    byte[] GetHash();
    long GetLength();
}

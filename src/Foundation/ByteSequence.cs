/// <summary>
/// The parameters a cipher is set up with (a key, or a key with a segment of bytes such as an
/// initialisation vector); each cipher checks for the kind it needs.
/// </summary>
public interface ByteSequence
{
}

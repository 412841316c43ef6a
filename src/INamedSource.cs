/// <summary>
/// Supplies the name of its source as a string.
/// </summary>
internal interface INamedSource
{
    string GetSourceName();
}

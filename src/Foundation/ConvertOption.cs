/// <summary>
/// The kind a formula value should become when it is turned into a primitive: no preference (or
/// the default one), a number, preferably a number, or text.
/// </summary>
public enum ConvertOption
{
    None,
    Default,
    Number,
    PreferNumber,
    Text,
}

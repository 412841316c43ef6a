/// <summary>
/// A string that may be absent.
/// </summary>
public sealed class OptionalString
{
    /// <summary>
    /// The text.
    /// </summary>
    public string Text;

    /// <summary>
    /// Defines whether a text is present.
    /// </summary>
    public bool HasText;

    /// <summary>
    /// Constructs a present string.
    /// </summary>
    /// <param name="text">The text.</param>
    public OptionalString(string text)
    {
        Text = text;
        HasText = true;
    }

    /// <summary>
    /// Constructs an absent string.
    /// </summary>
    public OptionalString()
    {
        // An absent string still carries an empty Text rather than null, so readers must check
        // HasText to tell it apart from a present empty string.
        Text = string.Empty;
        HasText = false;
    }

    /// <summary>
    /// Creates an absent string.
    /// </summary>
    /// <returns>Returns the absent string.</returns>
    public static OptionalString CreateEmpty()
    {
        return new OptionalString();
    }
}

// ReSharper disable once CheckNamespace
public sealed class HelpInfo
{
    /// <summary>
    /// Both values start null and are only stored, with no validation or change notification.
    /// </summary>
    private string title;
    private string helpText;

    public string Title
    {
        get => title;
        set => title = value;
    }

    public string HelpText
    {
        get => helpText;
        set => helpText = value;
    }
}

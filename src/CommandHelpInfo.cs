/// <summary>
/// Holds a title and help text describing one command.
/// </summary>
public sealed class CommandHelpInfo
{
  public string Title { get; set; }

  public string HelpText { get; set; }
}

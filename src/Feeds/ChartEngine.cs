/// <summary>
/// Identifies whose saved plug-in settings are meant: a chart engine (line or bar), a data feed,
/// or a CSV source plug-in. Each kind builds its own key text from what it identifies.
/// </summary>
public abstract class ChartEngine
{
    /// <summary>
    /// The text the saved settings are filed under (the ObjectID of their settings record).
    /// </summary>
    public abstract string KeyText();
}

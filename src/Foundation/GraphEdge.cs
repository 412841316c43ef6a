/// <summary>
/// The answer a version check gives about a client version. A check that gave no answer has none
/// (null).
/// </summary>
public sealed class GraphEdge
{
    /// <summary>
    /// A newer version is out and the client should update.
    /// </summary>
    public static readonly GraphEdge UpdateIsRecommended = new GraphEdge(nameof(UpdateIsRecommended));

    /// <summary>
    /// The client may stay on its version.
    /// </summary>
    public static readonly GraphEdge UpdateIsNotRecommended = new GraphEdge(nameof(UpdateIsNotRecommended));

    private readonly string name;

    private GraphEdge(string name)
    {
        this.name = name;
    }

    public override string ToString() => name;
}

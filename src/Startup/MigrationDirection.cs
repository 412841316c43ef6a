/// <summary>
/// The direction a migration runs in, as ClientContext carries it to MigrationBase.
/// </summary>
internal static class MigrationDirection
{
    /// <summary>
    /// Up applies a migration; ActivityLogger logs it as the recommended update.
    /// </summary>
    public static readonly GraphEdge Up = GraphEdge.UpdateIsRecommended;
}

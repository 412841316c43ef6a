/// <summary>
/// The session service of the service container; the container makes one and hands out that one.
/// </summary>
public sealed class SessionContext : FlaggedBase
{
}

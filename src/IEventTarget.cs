/// <summary>
/// Read-only access to an untyped Target object.
/// </summary>
internal interface IEventTarget
{
    object Target { get; }
}

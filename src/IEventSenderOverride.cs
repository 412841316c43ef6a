/// <summary>
/// Get and set access to an object held as EventSenderOverride.
/// </summary>
public interface IEventSenderOverride
{
    object EventSenderOverride { get; set; }
}

/// <summary>
/// How a data feed group stands when a request is checked against it: Enabled when its plugin has
/// just been (re)selected, Running when the same plugin keeps serving it, Disabled when paused.
/// </summary>
public enum DataFeedGroupState
{
    Enabled,
    Running,
    Disabled
}

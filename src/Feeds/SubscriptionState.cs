/// <summary>
/// What a subscription does with a message: hand it to the listener, keep it until the
/// subscription is unregistered, or drop it.
/// </summary>
public enum SubscriptionState
{
    Delivering = 0,
    Buffering = 1,
    Muted = 2,
}

/// <summary>
/// Number of one subscription in the message manager, handed out in increasing order.
/// </summary>
public sealed class SubscriptionId : System.IEquatable<SubscriptionId>
{
    private readonly long _value;

    public SubscriptionId(long value)
    {
        _value = value;
    }

    public long Value => _value;

    public bool Equals(SubscriptionId other) => other != null && other._value == _value;

    public override bool Equals(object obj) => Equals(obj as SubscriptionId);

    public override int GetHashCode() => _value.GetHashCode();

    public override string ToString() => _value.ToString();
}

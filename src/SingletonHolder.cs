/// <summary>
/// The one "no value" marker. The identifier types convert it to their null value: a
/// TypeSafeObjectID&lt;T&gt; to the shared null identifier, a TickerKey to the key of no ticker.
/// </summary>
public sealed class SingletonHolder
{
    private static readonly SingletonHolder instance = new SingletonHolder();

    private SingletonHolder()
    {
    }

    public static SingletonHolder GetInstance()
    {
        return instance;
    }
}

/*
 * Subscribe calls the handler once, right away, with the fixed string, and keeps nothing.
 */
using System;

public sealed class ValueRelay : IMessageSubscriber {
    private readonly string _value;

    public ValueRelay(string value) {
        _value = value;
    }

    public void Subscribe(Action<string> handler) {
        handler(_value);
    }
}

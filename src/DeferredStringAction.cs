/*
 * Runs a stored action each time a subscriber registers, then hands that subscriber a fixed
 * message.
 */
using System;

public sealed class DeferredStringAction : IMessageSubscriber {

	private readonly string _message;
	private readonly Action _action;

	public DeferredStringAction(Action action, string message) {
		_message = message;
		_action = action;
	}

	public void Subscribe(Action<string> callback) {
		_action();
		callback(_message);
	}
}

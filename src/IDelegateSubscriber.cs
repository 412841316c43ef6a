/// <summary>
/// Adds and removes ChangeHandler delegates as change subscribers.
/// </summary>
public interface IDelegateSubscriber {
	void AddHandler(ChangeHandler handler);
	void RemoveHandler(ChangeHandler handler);
}

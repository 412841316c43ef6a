using System;

/// <summary>
/// Carries a user message along with its data strings; the array is kept as given.
/// </summary>
public sealed class MessageEventArgs : EventArgs
{
	private readonly Views.MessageType _message;
	private readonly string[] _data;

	public MessageEventArgs(Views.MessageType message, string[] data)
	{
		_message = message;
		_data = data;
	}

	public Views.MessageType Message => _message;

	public string[] Data => _data;
}

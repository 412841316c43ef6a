/// <summary>
/// Event handler delegate that takes a sender and MessageEventArgs.
/// </summary>
public delegate void ObjectEventHandler(object sender, MessageEventArgs e);

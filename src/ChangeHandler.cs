/// <summary>
/// Delegate type for handlers that receive a sender and ListChangedArgs.
/// </summary>
public delegate void ChangeHandler(object sender, ListChangedArgs e);
